/*
 * Base effects for spawning machines. They run a conveyor belt alongside the effects and play an
 * idle demo. The demo steps through idleAnimationPoints. At each point it restarts the effects
 * with that point's material, asks the machine to slide the spawner to the point, and raises
 * NeedBlockForSpawning. Each OnBlockFinishedPath from the machine counts one block. After
 * totalBlocksToSpawnForIdleAnimation blocks the demo moves to the next point, and it stops after
 * idleAnimationLoops passes. SetSpawningMachine must be called before PlayIdleAnimation.
 */
using System.Collections;
using UnityEngine;

public class TkSpawningMachineVisualEffects : TkMachineVisualEffects
{
    //==========================================================================================
    // EVENTS
    //==========================================================================================

    public System.Action<TkBlockMaterial> NeedBlockForSpawning;

    //==========================================================================================
    // OUTLETS
    //==========================================================================================
    [SerializeField] private TkConveyorBelt conveyorBelt = null;
    [SerializeField] private IdleAnimationPoint[] idleAnimationPoints = null;

    //==========================================================================================
    // VARIABLES
    //==========================================================================================

    [SerializeField] private int totalBlocksToSpawnForIdleAnimation = 1;
    [SerializeField] private int idleAnimationLoops = 1;
    [SerializeField] private float delayBetweenIdleAnimationPoints = 0.75f;

    //==========================================================================================
    // PRIVATE FIELDS
    //==========================================================================================

    protected TkBlockMaterial targetMaterial;
    private int curIdleAnimationIndex = 0;
    private int curTotalBlocksSpawned = 0;
    private int curTotalAnimationLoops = 0;
    private TkSpawningMachine spawningMachine = null;
    private IEnumerator idleAnimationEnumerator = null;

    public override void Initialise(TkSoundHelper soundHelper = null)
    {
        base.Initialise(soundHelper);

        // The belt is given the same sound helper as the effects.
        conveyorBelt.Initialise(soundHelper);
    }
    
    private void OnDestroy()
    {
        TkUtils.CancelInvokeHelperEnumerator(idleAnimationEnumerator);

        if(spawningMachine != null)
        {
            spawningMachine.OnBlockFinishedPath -= OnBlockSpawnComplete;
        }
    }

    public void SetSpawningMachine(TkSpawningMachine machine)
    {
        spawningMachine = machine;
    }
    public void SetTargetBlockMaterial(TkBlockMaterial blockMaterial)
    {
        targetMaterial = blockMaterial;
    }

    public override void StartPlayingEffects()
    {
        // The belt starts before the base effects start.
        ToggleConveyorBelt(true);
     
        base.StartPlayingEffects();
    }

    public override void StopPlayingEffects()
    {
        ToggleConveyorBelt(false);
        base.StopPlayingEffects();
    }

    protected void ToggleConveyorBelt(bool on)
    {
        if (on)
        {
            conveyorBelt.MoveConveyorBelt();
        }
        else
        {
            conveyorBelt.StopConveyorBelt();
        }
    }

    public virtual void PlayIdleAnimation()
    {
        // The first block is requested before subscribing. Each finished path then drives the next
        // step, and StopIdleAnimation unsubscribes.
        RequestBlock(idleAnimationPoints[curIdleAnimationIndex]);
        spawningMachine.OnBlockFinishedPath += OnBlockSpawnComplete;
    }

    private void OnBlockSpawnComplete()
    {
        curTotalBlocksSpawned ++;

        // For example, with two points, one block each and one loop: the first block moves the
        // index to 1 and requests point 1. The second block moves the index to 2, which equals the
        // point count, so the loop count becomes 1, which is not below 1, and the demo stops.
        if(curTotalBlocksSpawned == totalBlocksToSpawnForIdleAnimation)
        {
            curTotalBlocksSpawned = 0;
            curIdleAnimationIndex++;

            if(curIdleAnimationIndex == idleAnimationPoints.Length)
            {
                curTotalAnimationLoops ++;

                if(curTotalAnimationLoops < idleAnimationLoops)
                {
                    curIdleAnimationIndex = 0;
                }
                else
                {
                    StopIdleAnimation();
                    return;
                }
            }
        }

        // The delay applies even when the demo stays on the same point for another block.
        idleAnimationEnumerator = InvokeHelper.Invoke(() =>
        {
            RequestBlock(idleAnimationPoints[curIdleAnimationIndex]);
        }, delayBetweenIdleAnimationPoints);
    }

    private void RequestBlock(IdleAnimationPoint animationPoint)
    {
        // The effects are stopped and started around the material change, so the new material
        // applies from the start.
        StopPlayingEffects();
        SetTargetBlockMaterial(animationPoint.TargetBlockMaterial);
        StartPlayingEffects();
        // The machine's Update projects this position onto the spawner's right axis.
        spawningMachine.MoveSpawner(animationPoint.SpawnerPosition);

        if(NeedBlockForSpawning != null)
        {
            NeedBlockForSpawning(animationPoint.TargetBlockMaterial);
        }
    }

    public virtual void StopIdleAnimation()
    {
        TkUtils.CancelInvokeHelperEnumerator(idleAnimationEnumerator);
        StopPlayingEffects();
        // Resets the demo position so that the next PlayIdleAnimation starts again from the first
        // point.
        curIdleAnimationIndex = 0;
        curTotalAnimationLoops = 0;
        spawningMachine.OnBlockFinishedPath -= OnBlockSpawnComplete;
    }

    [System.Serializable]
    private class IdleAnimationPoint
    {
        [SerializeField] private TkBlockMaterial targetBlockMaterial;
        /// <summary>
        /// This position is passed to TkSpawningMachine.MoveSpawner as the point the spawner slides
        /// towards.
        /// </summary>
        [SerializeField] private Vector3 spawnerProjectionReference = Vector3.zero;

        public TkBlockMaterial TargetBlockMaterial { get { return targetBlockMaterial; } }
        public Vector3 SpawnerPosition { get { return spawnerProjectionReference; } }
    }
}
