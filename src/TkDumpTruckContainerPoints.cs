/*
 * Places blocks that enter the dump truck container onto fixed storage points in order, tweening
 * each into place and then freezing its rigidbody. A running count raises the trigger collider's
 * centre by colliderMoveUpOffset after every six blocks. When the last point is filled, the
 * container is marked full, the trigger is disabled and OnAllPointsFull fires. ResetContainer
 * restores the count and the collider's starting height.
 */
using UnityEngine;
using DG.Tweening;

public class TkDumpTruckContainerPoints : TkVehicleContainerPoints
{
    private BoxCollider containerTriggerCollider;
    private readonly int tutorialBlocksToSpawn = 4;
    private int blockCountToNextLevel;
    [SerializeField]
    private float colliderMoveUpOffset = 2f;
    private float moveToPointSpeed = 0.45f;
    private float defaultColliderHeight;
    /// <summary>
    /// The latest block's sequence, so its move and rotate tweens run one after another, not at the
    /// same time.
    /// </summary>
    private Sequence blockSequence;

    public TkDumpTruckContainerPoints(Transform[] points, Transform container, BoxCollider containerCollider) :
    base(points, container)
    {
        this.blockSequence = DOTween.Sequence();
        this.containerTriggerCollider = containerCollider;
        // Stores the starting centre height so ResetContainer can move the trigger back down.
        this.defaultColliderHeight = containerTriggerCollider.center.y;
    }

    public override void Dispose()
    {
        TkUtils.KillTween(this.blockSequence);
    }

    public override void ResetContainer()
    {
        this.blockCountToNextLevel = 0;
        this.ModifyColliderCenterY(this.defaultColliderHeight);

        base.ResetContainer();
    }

    public void ToggleContainerPoints(bool on)
    {

        // A full container cannot be re-enabled, but turning the trigger off always applies.
        if (on && this.isFull)
            return;

        containerTriggerCollider.enabled = on;
    }

    private void CheckTotalBlocksInLevel()
    {
        // Example with the default offset of 2: after the sixth block the centre rises by 2 and
        // the count restarts, so the twelfth block raises it by another 2.
        if (this.blockCountToNextLevel == 6)
        {
            this.ModifyColliderCenterY(this.containerTriggerCollider.center.y + this.colliderMoveUpOffset);
            this.blockCountToNextLevel = 0;
        }
    }

    private void ModifyColliderCenterY(float newPos)
    {
        Vector3 pos = this.containerTriggerCollider.center;
        pos.y = newPos;
        this.containerTriggerCollider.center = pos;
    }

    private void OnBlockRotateComplete(TkBuildingBlocksBase block)
    {
        block.ObjectPhysicHelper.ModifyBlockRigidbody(false, true, RigidbodyConstraints.FreezeAll);
    }

    public void SetPrePlacedBlocksForTutorial()
    {
        // The tween duration is set to zero while pre-placing so the tutorial blocks complete
        // their moves at once; it is restored afterwards.
        float tempSpeed = this.moveToPointSpeed;
        this.moveToPointSpeed = 0f;
        TkBuildingBlocksBase instantiatedBlock;
        for (int i = 0; i < tutorialBlocksToSpawn; i++)
        {
            // Each spawn uses the current point index, and AddBlockToContainerPoint advances it,
            // so the blocks go to successive points. A failed spawn leaves the index unchanged.
            if (TkEnvironmentManager.Instance.BuildingBlocksManager.TrySpawnBlock(
                TkBlockType.WALL,
                TkBlockMaterial.METAL,
                TkBlockShape.SQUARE,
                Color.black,
                this.blockPoints[this.curBlockPointIndex].position,
                out instantiatedBlock))
            {
                instantiatedBlock.BlockTransformHelper.ScaleToHalfSizeInstantly();
                AddBlockToContainerPoint(instantiatedBlock);
            }
        }

        this.moveToPointSpeed = tempSpeed;

    }

    public override void AddBlockToContainerPoint(TkBuildingBlocksBase block)
    {
        // The target is read before the index is advanced, so this block takes the current point.
        Vector3 blockPointLocalPos = blockPoints[this.curBlockPointIndex].localPosition;
        block.transform.DOKill();

        this.blocksInContainer.Add(block);

        block.ObjectRaycastHelper.ToggleTriggerCollider(false);

        block.ChangeBlockState(BlockState.Busy);
        block.transform.parent = containerTransform;

        this.curBlockPointIndex++;
        this.blockCountToNextLevel++;

        // Filling the last point marks the container full and disables the trigger through
        // ToggleContainerPoints; otherwise the six-block level check runs.
        if (curBlockPointIndex == blockPoints.Length)
        {
            isFull = true;
            ToggleContainerPoints(false);
            if (OnAllPointsFull != null)
                OnAllPointsFull();
        }
        else
        {
            CheckTotalBlocksInLevel();
        }

        //To Avoid Block flying off when reaching a stop
        block.ObjectPhysicHelper.ModifyBlockRigidbody(false, false, RigidbodyConstraints.FreezeAll);

        Tween moveTween = block.transform.DOLocalMove(blockPointLocalPos, this.moveToPointSpeed);
        Tween rotateTween = block.transform.DOLocalRotate(Vector3.zero, this.moveToPointSpeed).OnComplete(() => OnBlockRotateComplete(block));

        // The field holds only the newest sequence, which is what Dispose kills. Within it, the
        // move finishes before the rotation starts, and the rotation's completion calls
        // OnBlockRotateComplete.
        this.blockSequence = DOTween.Sequence();
        this.blockSequence.Append(moveTween);
        this.blockSequence.Append(rotateTween);
    }
}
