/*
 * Slides a list of blocks along the local z axis to a dumping point, one after another in a single
 * sequence, and then releases each block to physics as it arrives. Each arrival unparents the
 * block, restores its collisions and trigger, and marks it Available. When the arrival count
 * matches the number of blocks given, OnDumpingAnimationComplete fires and the counters reset for
 * the next dump.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class TkDumpingAnimation : IDisposable
{
    public Action OnDumpingAnimationComplete;
    private List<TkBuildingBlocksBase> blocksInContainer;
    private int totalBlocksDropped;
    private int totalBlocksInContainer;
    private Sequence blockSequence;
    private Transform targetDumpingPoint;
    private float minimumDumpingSpeed;
    private Ease dumpingEase;
    private bool disableBlockCollisionOnDump;

    public TkDumpingAnimation(Transform targetDumpingPoint, float minimumDumpingSpeed, bool disableBlockCollision,Ease dumpingEase)
    {
        this.targetDumpingPoint = targetDumpingPoint;
        this.minimumDumpingSpeed = minimumDumpingSpeed;
        this.disableBlockCollisionOnDump = disableBlockCollision;
        this.dumpingEase = dumpingEase;
        this.blockSequence = DOTween.Sequence();
    }

    public void Dispose()
    {
        TkUtils.KillTween(this.blockSequence);
    }

    public void PlayDumpingAnimation(List<TkBuildingBlocksBase> blocksInPoints)
    {
        UpdateBlockListInContainer(blocksInPoints);
        MoveBlocksTowardsDroppingPoint();
    }

    /// <summary>
    /// Copies the entries into a new list and adds each one to the running total that
    /// OnBlockReachedPoint compares against.
    /// </summary>
    private void UpdateBlockListInContainer(List<TkBuildingBlocksBase> blocksInPoints)
    {
        this.blocksInContainer = new List<TkBuildingBlocksBase>();

        for (int i = 0; i < blocksInPoints.Count; i++)
        {
            blocksInContainer.Add(blocksInPoints[i]);
            totalBlocksInContainer++;
        }
    }

    private void MoveBlocksTowardsDroppingPoint()
    {
        // With an empty list no tweens are created, so OnDumpingAnimationComplete is not raised.
        if (this.blocksInContainer.Count > 0)
        {
            this.blockSequence = DOTween.Sequence();
            for (int i = 0; i < this.blocksInContainer.Count; i++)
            {
                TkBuildingBlocksBase curBlock = this.blocksInContainer[i];
                curBlock.transform.DOKill();

                if (this.disableBlockCollisionOnDump)
                {
                    curBlock.ObjectPhysicHelper.ToggleRigidbodyCollisionDetection(false);
                }

                // Duration scales with z distance: a block at z 5, with the point at z 1 and a
                // speed factor of 0.2, takes 0.8 seconds. Blocks nearer the point finish sooner.
                float moveTimer = (curBlock.transform.localPosition.z - this.targetDumpingPoint.localPosition.z) * this.minimumDumpingSpeed;

                curBlock.ObjectPhysicHelper.ModifyBlockRigidbody(false, true, RigidbodyConstraints.None);

                // Only z changes, so each block keeps its x and y while sliding.
                Vector3 target = curBlock.transform.localPosition;
                target.z = targetDumpingPoint.localPosition.z;

                Tween moveTween = curBlock.transform.DOLocalMove(target, moveTimer)
                    .SetEase(this.dumpingEase).OnComplete(() => OnBlockReachedPoint(curBlock));
                // Appended tweens run one after another, so blocks leave in list order.
                this.blockSequence.Append(moveTween);

            }
        }
    }

    private void OnBlockReachedPoint(TkBuildingBlocksBase block)
    {
        totalBlocksDropped++;

        block.transform.parent = null;

        if (this.disableBlockCollisionOnDump)
        {
            block.ObjectPhysicHelper.ToggleRigidbodyCollisionDetection(true);
        }

        block.ObjectRaycastHelper.ToggleTriggerCollider(true);

        block.ObjectPhysicHelper.ModifyBlockRigidbody(true, false, RigidbodyConstraints.None);

        block.ChangeBlockState(BlockState.Available);

        // Counters reset after the event, so a new PlayDumpingAnimation call starts counting from
        // zero.
        if (totalBlocksDropped == totalBlocksInContainer)
        {
            if (OnDumpingAnimationComplete != null)
                OnDumpingAnimationComplete();

            this.ResetAnimation();
        }


    }

    private void ResetAnimation()
    {
        totalBlocksDropped = 0;
        totalBlocksInContainer = 0;
        this.blocksInContainer = new List<TkBuildingBlocksBase>();
    }
}
