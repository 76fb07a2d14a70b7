/*
 * Inspector setting for how many blocks the building state waits for.
 */
using UnityEngine;

public class TkBuildingStateHelper : TkGameStateHelper
{
    [SerializeField]
    private int totalBlocksToAddOnGrid = 5;

    public int TotalBlocksToAddOnGrid
    {
        get { return this.totalBlocksToAddOnGrid; }
    }

}
