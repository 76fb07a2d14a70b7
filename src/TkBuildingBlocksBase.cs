/*
 * A grabbable block that places itself on the grid once it moves inside the grid's bounds. After
 * initialisation, each FixedUpdate runs DetectGridArea, which compares the block's x and z
 * position with TkGridManager.MinPos and MaxPos. When the block is inside, OnStay calls
 * BuildBlocks, which asks blockTransformHelper for a target position and tile, and asks
 * BuildingBlocksManager whether this block type may go on that tile. A successful placement
 * attaches the block to the tile, raises OnBuildBuildingAction, switches the state to Busy and
 * freezes the rigidbody. Helpers are found or created in SetupHelper and released in OnDestroy.
 */
using System;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody))]
public class TkBuildingBlocksBase : TkGrabableObject
{
    #region Properties

    public TkBlockShape BlockShape { get { return shape; } }
    public TkBlockMaterial BlockMaterial { get { return blockMaterial; } }
    public TkBlockType BlockType { get { return blockType; } }
    public BlockState GetBlockState { get { return blockState; } }
    public TkBlockTransformHelper BlockTransformHelper { get { return blockTransformHelper; } }
    public TkNormalBlockHelper NormalBlockHelper { get { return normalBlockHelper; } }
    public TkDestructibleBlockHelper DestrutibleBlockHelper { get { return destrutibleBlockHelper; } }
    public TkBlockRenderHelper BlockRenderHelper { get { return blockRenderHelper; } }
    public TkBuildingBlockDecorationHelper BlockDecorationHelper { get { return blockDecorationHelper; } }
    public TkBlockSoundHelper BlockSoundHelper { get { return blockSoundHelper; } }
    public bool IsInGridArea { get { return isInGridArea; } }

    #endregion

    public event Action<TkBuildingBlocksBase> OnBlockStateChangedAction;
    public event Action OnBuildBuildingAction;

    protected TkBlockTransformHelper blockTransformHelper;
    protected TkNormalBlockHelper normalBlockHelper;
    protected TkDestructibleBlockHelper destrutibleBlockHelper;
    protected TkBlockRenderHelper blockRenderHelper;
    protected TkBuildingBlockDecorationHelper blockDecorationHelper;
    protected TkBlockSoundHelper blockSoundHelper;

    [SerializeField]
    protected TkBlockType blockType = TkBlockType.NONE;
    [SerializeField]
    protected TkBlockMaterial blockMaterial = TkBlockMaterial.NONE;
    [SerializeField]
    protected TkBlockShape shape = TkBlockShape.NONE;

    /// <summary>
    /// Available blocks can be pushed, can fall and can be placed. PutBlockOnBuilding switches a
    /// placed block to Busy, which turns all three off.
    /// </summary>
    protected BlockState blockState = BlockState.Available;

    protected bool isInGridArea = false;

    public override void Initialise()
    {
        base.Initialise();
    }

    /// <summary>
    /// Normal and destructible helpers are used without null checks, so the prefab must have both
    /// as children; decoration and sound helpers are optional. blockRenderHelper is created only
    /// after both helpers are initialised. The final ToggleDestruction(false) shows the normal
    /// model and hides the destructible one.
    /// </summary>
    protected override void SetupHelper()
    {
        base.SetupHelper();

        normalBlockHelper = GetComponentInChildren<TkNormalBlockHelper>();
        destrutibleBlockHelper = GetComponentInChildren<TkDestructibleBlockHelper>();
        blockTransformHelper = new TkBlockTransformHelper(this);
        blockDecorationHelper = GetComponentInChildren<TkBuildingBlockDecorationHelper>();
        blockSoundHelper = GetComponent<TkBlockSoundHelper>();

        normalBlockHelper.Initialise(this);
        destrutibleBlockHelper.Initialise(this, blockSoundHelper);
        blockRenderHelper = new TkBlockRenderHelper(normalBlockHelper, destrutibleBlockHelper);

        if (blockDecorationHelper != null)
            blockDecorationHelper.Initialise(this);

        if (blockSoundHelper != null)
            blockSoundHelper.Initialise(this, soundHelper);

        ToggleDestruction(false);
    }

    /// <summary>
    /// Neither grid detection nor the base physics update runs until Initialised is set, and grid
    /// detection runs first.
    /// </summary>
    protected override void FixedUpdate()
    {
        if (Initialised)
        {
            DetectGridArea();
            base.FixedUpdate();
        }
    }

    /// <summary>
    /// Does nothing unless the block is Available. Both the target lookup and the
    /// BuildingBlocksManager rule must succeed before the block is placed.
    /// </summary>
    public virtual void BuildBlocks(bool isSavable)
    {
        if (blockState == BlockState.Available)
        {
            Vector3? targetPos = null;
            TkTile targetTile = null;

            if (blockTransformHelper.TryGetTargetPosition(out targetPos, out targetTile) && TkEnvironmentManager.Instance.BuildingBlocksManager.CanPutBlockOnTopOfBuilding(blockType, targetTile))
            {
                PutBlockOnBuilding(targetPos, targetTile, isSavable);
            }
        }
    }

    /// <summary>
    /// Fails when targetPos is null or the tile already lists this block, which prevents attaching
    /// it twice. The tile is only dereferenced when targetPos has a value. On success the block
    /// snaps to the position with identity rotation before the tile records it.
    /// </summary>
    public virtual bool TryAddCurrentBlock(Vector3? targetPos, TkTile tile, bool isPushable = true, bool isSavable = true)
    {
        bool success = false;

        if (targetPos.HasValue && !tile.AttachBlockList.Contains(this))
        {
            transform.position = targetPos.Value;
            transform.rotation = Quaternion.identity;

            tile.AddBuldingBlock(this, isSavable);
            success = true;
        }

        return success;
    }

    /// <summary>
    /// Scans TkGridManager.TileList for the tile whose Index equals the helper's TileIndex and that
    /// lists this block. The first match detaches the block and ends the loop; if no tile matches,
    /// for example because the block was never placed, the method returns false.
    /// </summary>
    public virtual bool TryRemoveCurrentBlock()
    {
        bool success = false;

        for (int i = 0; i < TkGridManager.TileList.Count; i++)
        {
            if (TkGridManager.TileList[i].Index == blockTransformHelper.TileIndex && TkGridManager.TileList[i].AttachBlockList.Contains(this))
            {
                TkGridManager.TileList[i].RemoveBuldingBlock(this, true);
                success = true;
                break;
            }
        }

        return success;
    }

    /// <summary>
    /// Busy blocks skip the push check, so a placed block stays where it is on the building.
    /// </summary>
    protected override void CheckIfBeingPushed()
    {
        if (blockState == BlockState.Available)
            base.CheckIfBeingPushed();
    }

    protected override void CheckIfFalling()
    {
        if (blockState == BlockState.Available)
            base.CheckIfFalling();
    }

    protected override void PlayFallSound()
    {
        if (blockSoundHelper != null)
            blockSoundHelper.PlayDroppedOnGroundSound();
    }

    protected override void PlayPushSound()
    {
        if (blockSoundHelper != null)
            blockSoundHelper.PlayMoveBlockSound();
    }

    protected override void StopPushSound()
    {
        if (blockSoundHelper != null)
            blockSoundHelper.StopMoveBlockSound();
    }

    /// <summary>
    /// DOKill stops any tweens on the transform before the object goes away. The destructible
    /// helper is destroyed here only if it is not already marked IsReadyToDestroy.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        transform.DOKill();

        if (destrutibleBlockHelper != null && destrutibleBlockHelper.IsReadyToDestroy == false)
        {
            destrutibleBlockHelper.Destroy();
        }

        if (blockTransformHelper != null)
        {
            blockTransformHelper.Destroy();
        }
    }

    /// <summary>
    /// The build event fires while the block is still Available. ChangeBlockState then notifies
    /// subscribers and resets physics, and only after that is the raycast shrunk and the rigidbody
    /// frozen with FreezeAll.
    /// </summary>
    protected void PutBlockOnBuilding(Vector3? targetPos, TkTile tile, bool isSavable)
    {
        if (TryAddCurrentBlock(targetPos, tile, true, isSavable))
        {
            if (OnBuildBuildingAction != null)
                OnBuildBuildingAction();

            ChangeBlockState(BlockState.Busy);
            objectRaycastHelper.SetSmallSize();
            objectPhysicHelper.ModifyBlockRigidbody(false, true, RigidbodyConstraints.FreezeAll, true);
        }
    }

    /// <summary>
    /// Subscribers receive the block itself, so one handler can serve many blocks.
    /// ResetPhysicsState runs on every call, even when the new state equals the old one.
    /// </summary>
    public void ChangeBlockState(BlockState newState)
    {
        blockState = newState;

        if (OnBlockStateChangedAction != null)
            OnBlockStateChangedAction(this);

        ResetPhysicsState();
    }

    /// <summary>
    /// true shows the destructible child and hides the normal one; false does the reverse.
    /// </summary>
    public void ToggleDestruction(bool on)
    {
        normalBlockHelper.gameObject.SetActive(!on);
        destrutibleBlockHelper.gameObject.SetActive(on);
    }

    public void DestroyBlock()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// A placed block that is already in the area returns early, so isInGridArea stays true. The
    /// bounds are strict and cover only x and z; y is ignored. For example, a block exactly at
    /// MinPos.x counts as outside. While the block is inside, OnStay runs every physics step, so
    /// BuildBlocks keeps retrying until a placement succeeds.
    /// </summary>
    private void DetectGridArea()
    {
        if (blockState == BlockState.Busy && isInGridArea)
            return;

        if (transform.position.x > TkGridManager.MinPos.x && transform.position.z > TkGridManager.MinPos.z && transform.position.x < TkGridManager.MaxPos.x && transform.position.z < TkGridManager.MaxPos.z)
        {
            isInGridArea = true;
            OnStay();
        }
        else
        {
            isInGridArea = false;
        }
    }

    /// <summary>
    /// IsTutorialCompleted is passed as isSavable, so a block placed before the tutorial is
    /// completed is built with isSavable false.
    /// </summary>
    private void OnStay()
    {
        if (Initialised)
        {
            if (blockState == BlockState.Available)
            {
                BuildBlocks(TkDataManager.Instance.IsTutorialCompleted);
            }
        }
    }
}
