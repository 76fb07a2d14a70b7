/*
 * Debug button that destroys every broken chunk in the building area, shown only while that area
 * tracks at least one chunk.
 */
using UnityEngine;

public class TkDebugCleanAllBrokenChunksButton : TkGUITestingButton
{
    protected override bool CanShowButton()
    {
        return base.CanShowButton() && TkEnvironmentManager.Instance.BuildingAreaChunksTracker.TotalChunksInArea() > 0;
    }

    protected override void OnButtonPressed()
    {
        TkEnvironmentManager.Instance.BuildingAreaChunksTracker.DestroyAllBrokenChunks();
    }
}
