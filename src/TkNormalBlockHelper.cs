using UnityEngine;

/// <summary>
/// A block's child that holds its normal (unbroken) look and its solid collider. A wrecking object
/// that can destruct and enters that collider breaks the block, if the block stands on the grid.
/// Decoration blocks never initialise it, so they never break.
/// </summary>
public class TkNormalBlockHelper : MonoBehaviour
{
    private TkBuildingBlocksBase buildingBlock;

    public void Initialise(TkBuildingBlocksBase buildingBlock)
    {
        this.buildingBlock = buildingBlock;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (this.buildingBlock == null)
        {
            return;
        }

        // The ball, shell or drill bit may carry its trigger on a child object.
        TkWreckingObject wreckingObject = other.GetComponentInParent<TkWreckingObject>();
        if (wreckingObject != null && wreckingObject.CanDestruct)
        {
            this.buildingBlock.DestrutibleBlockHelper.Break(wreckingObject);
        }
    }
}
