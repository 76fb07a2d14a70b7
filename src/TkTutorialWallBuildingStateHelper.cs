/*
 * Inspector setting for the dumping delay in the wall tutorial, default 4.
 */
using UnityEngine;

public class TkTutorialWallBuildingStateHelper : TkTutorialGameStateHelper
{
    [SerializeField]
    private float dumpingTime = 4f;

    public float DumpingTime
    {
        get { return this.dumpingTime; }
    }

}
