/*
 * A roof block that adds a TkRoofCombinationHelper to the base helpers and always places itself as
 * non-pushable, whatever isPushable the caller passes. The combination helper is created after
 * base setup and destroyed after base teardown.
 */
using UnityEngine;

public class TkBuildingBlocksRoof : TkBuildingBlocksBase
{
    #region Properties

    public TkRoofCombinationHelper RoofCombinationHelper { get { return roofCombinationHelper; } }

    #endregion

    private TkRoofCombinationHelper roofCombinationHelper;

    protected override void SetupHelper()
    {
        base.SetupHelper();

        roofCombinationHelper = new TkRoofCombinationHelper(this);
    }

    public override bool TryAddCurrentBlock(Vector3? targetPos, TkTile tile, bool isPushable = true, bool isSavable = true)
    {
        isPushable = false;
        return base.TryAddCurrentBlock(targetPos, tile, isPushable, isSavable);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (roofCombinationHelper != null)
        {
            roofCombinationHelper.Destroy();
        }
    }
}
