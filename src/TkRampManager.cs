/*
 * Finds every active TkRamp under this manager, initialises each, and keeps them in rampList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkRampManager : TkEnvironmentObjectManager
{
    private List<TkRamp> rampList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out rampList);
    }
}
