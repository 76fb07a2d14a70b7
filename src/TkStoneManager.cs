/*
 * Finds every active TkStone under this manager, initialises each, and keeps them in stoneList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkStoneManager : TkEnvironmentObjectManager
{
    private List<TkStone> stoneList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out stoneList);
    }
}
