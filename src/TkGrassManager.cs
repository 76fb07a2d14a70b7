/*
 * Finds every active TkGrass under this manager, initialises each, and keeps them in grassList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkGrassManager : TkEnvironmentObjectManager
{
    private List<TkGrass> grassList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out grassList);
    }
}
