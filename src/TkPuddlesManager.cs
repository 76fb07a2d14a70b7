/*
 * Finds every active TkPuddle under this manager, initialises each, and keeps them in puddleList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkPuddlesManager : TkEnvironmentObjectManager
{
    private List<TkPuddle> puddleList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out puddleList);
    }
}
