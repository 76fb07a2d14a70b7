/*
 * Fills a fixed array of attach points in order with building blocks. Each added block is made
 * busy, frozen, half-scaled and parented to the next free point. The call that uses the last point
 * marks the container full and raises OnAllPointsFull. ResetContainer rewinds the index and
 * forgets the blocks without moving them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TkVehicleContainerPoints : IDisposable
{
    protected const int             totalBlocksPerLevel = 6;

    public Action                   OnAllPointsFull;
    protected Transform             containerTransform;

    protected int                   curBlockPointIndex;
    protected Transform[]           blockPoints;
    protected bool                  isFull;

    protected List<TkBuildingBlocksBase> blocksInContainer = new List<TkBuildingBlocksBase>();

    public TkVehicleContainerPoints(Transform[] points, Transform container)     
    {
        blockPoints = points;
        containerTransform = container;
    }

    public bool     IsFull                  { get { return isFull; } }
    /// <summary>
    /// Returns a copy, so callers cannot change the container's own list.
    /// </summary>
    public List<TkBuildingBlocksBase> BlocksInLevel { get { return new List<TkBuildingBlocksBase>(blocksInContainer); } }


    public virtual void Dispose()
    {
    }

    public int TotalBlocksInContainer()
    {
        return blocksInContainer.Count;
    }

    public void ToggleBlocksInContainerCollision(bool on)
    {
        foreach (TkBuildingBlocksBase block in blocksInContainer)
        {
            block.ObjectPhysicHelper.ToggleRigidbodyCollisionDetection(on);
        }
    }

    public virtual void ResetContainer()
    {
        isFull = false;
        curBlockPointIndex = 0;
        blocksInContainer.Clear();
    }

    /// <summary>
    /// Callers must check IsFull first; once the index equals the number of points, the array
    /// lookup throws. With four points the fourth add reaches index 4 and fills the container.
    /// </summary>
    public virtual void AddBlockToContainerPoint(TkBuildingBlocksBase block)
    {
        blocksInContainer.Add(block);

        block.ObjectRaycastHelper.ToggleTriggerCollider(false);
        block.ChangeBlockState(BlockState.Busy);
        block.ObjectPhysicHelper.ModifyBlockRigidbody(false, true, RigidbodyConstraints.FreezeAll);

        block.BlockTransformHelper.ScaleToHalfSizeInstantly();

        block.transform.parent = blockPoints[curBlockPointIndex];
        block.transform.localEulerAngles = Vector3.zero;
        block.transform.localPosition = Vector3.zero;

        curBlockPointIndex++;

        if (curBlockPointIndex == blockPoints.Length)
        {
            isFull = true;
            if (OnAllPointsFull != null)
            {
                OnAllPointsFull.Invoke();
            }
        }
    }
}
