/*
 * Finds every active TkBush under this manager, initialises each, and keeps them in bushList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkBushManager : TkEnvironmentObjectManager
{
    private List<TkBush> bushList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out bushList);
    }
}
