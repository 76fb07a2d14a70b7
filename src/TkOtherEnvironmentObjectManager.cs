/*
 * Initialises every active TkMapInitialisable child, whatever its concrete type, and keeps them in
 * otherEnvironmentObjectList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkOtherEnvironmentObjectManager : TkEnvironmentObjectManager
{
    private List<TkMapInitialisable> otherEnvironmentObjectList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out otherEnvironmentObjectList);
    }
}
