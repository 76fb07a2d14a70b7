/*
 * Finds every active TkBarrel under this manager, initialises each, and keeps them in barrelList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkBarrelManager : TkEnvironmentObjectManager
{
    private List<TkBarrel> barrelList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out barrelList);
    }
}
