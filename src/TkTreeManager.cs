/*
 * Finds every active TkTree under this manager, initialises each, and keeps them in trees.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkTreeManager : TkEnvironmentObjectManager
{
    private List<TkTree> trees;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out trees);
    }
}
