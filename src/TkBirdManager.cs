/*
 * Finds every active TkBird under this manager, initialises each, and keeps them in birdList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkBirdManager : TkEnvironmentObjectManager
{
    private List<TkBird> birdList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out birdList);
    }
}
