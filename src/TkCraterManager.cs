/*
 * Finds every active TkCrater under this manager, initialises each, and keeps them in craterList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkCraterManager : TkEnvironmentObjectManager
{
    private List<TkCrater> craterList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out craterList);
    }
}
