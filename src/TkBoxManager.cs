/*
 * Finds every active TkBox under this manager, initialises each, and keeps them in boxList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkBoxManager : TkEnvironmentObjectManager
{
    private List<TkBox> boxList;

    public override void Initialise()
    {
        base.Initialise();
        InitialiseAllObjects(out boxList);
    }
}
