/*
 * Drives a crane clamp. Each physics step it picks a state from two facts: whether the clamp
 * collider is inside the grid trigger area, and whether it holds an object. It highlights the tile
 * or grabbable object under the clamp and animates lowering and raising to pick objects up or put
 * them down. A grab stores the hovered object and lowers the clamp to the target height; when the
 * lowering ends, it parents and freezes the object under the clamp, then raises again. A drop
 * lowers the clamp, releases the object at the target with a downward impulse, and raises. Nothing
 * happens until Initialise runs, which subscribes to grid trigger events that OnDestroy removes.
 */
using DG.Tweening;
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TkCraneClampHelper : MonoBehaviour
{
    /// <summary>
    /// Offset added to the clamp centre's world position to place a grabbed object.
    /// </summary>
    [SerializeField]
    private Vector3 clampOffsetPositon;

    [SerializeField]
    private Transform chainTrans;

    [SerializeField]
    private Transform clampCenterTrans;

    private TkVehicle vehicle;

    private TkCraneClampFSMHelper craneClampFSMHelper;

    /// <summary>
    /// Stays false until Initialise, so FixedUpdate and the grid trigger handlers ignore anything
    /// that happens before it.
    /// </summary>
    private bool bInitialisedHelper;

    private bool isInGridArea;

    private Collider clampCollider;

    /// <summary>
    /// Resting local position, captured at Initialise; raising returns the clamp here, and the
    /// chain scale is measured from it.
    /// </summary>
    private Vector3 defaultLocalPosition;

    /// <summary>
    /// The hovered collider, object and tile are kept only while highlighted and reset to null when
    /// the highlight is turned off.
    /// </summary>
    private Collider currentHitCollider;

    private TkGrabableObject currentHitGrabableObject;

    private TkTile currentHitTile;

    /// <summary>
    /// Set as soon as a grab starts, but the state check treats it as held only once it is parented
    /// to the clamp.
    /// </summary>
    private TkGrabableObject grabbedObject;

    private Tweener clampTweener;

    private float forceOnObject;

    private float autoRaiseClampDuration;

    private float autoLowerClampDuration;

    private float autoRotateArmDuration;

    private float autoOperationTotalDuration;

    /// <summary>
    /// Invoked every time a tile colour comes out white, so it can fire repeatedly while the clamp
    /// hovers a valid tile.
    /// </summary>
    public Action OnAllowToPutOnBuilding;

    public event Action OnGrabbedObjectAction;

    public event Action OnDroppedObjectAction;

    public bool IsInGridArea
    {
        get
        {
            return this.isInGridArea;
        }
    }

    public TkGrabableObject HitGrabableObject
    {
        get
        {
            return this.currentHitGrabableObject;
        }
    }

    public TkGrabableObject GrabbedObject
    {
        get
        {
            return this.grabbedObject;
        }
    }

    public Transform ClampCenterTrans
    {
        get
        {
            return this.clampCenterTrans;
        }
    }

    public Vector3 ClampOffsetPositon
    {
        get
        {
            return this.clampOffsetPositon;
        }
    }

    public Collider CurrentHitCollider
    {
        get
        {
            return this.currentHitCollider;
        }
    }

    public TkTile CurrentHitTile
    {
        get
        {
            return this.currentHitTile;
        }
    }

    public void Initialise(TkVehicle vehicle, float forceOnBlockWhenDropping, float autoRaiseClampDuration, float autoLowerClampDuration, float autoOperationTotalDuration)
    {
        this.craneClampFSMHelper = new TkCraneClampFSMHelper(this);
        this.bInitialisedHelper = true;
        this.isInGridArea = false;
        this.currentHitTile = null;
        this.currentHitCollider = null;
        this.currentHitGrabableObject = null;
        this.grabbedObject = null;
        this.forceOnObject = forceOnBlockWhenDropping;
        this.clampCollider = base.GetComponent<Collider>();
        this.vehicle = vehicle;
        this.autoRaiseClampDuration = autoRaiseClampDuration;
        this.autoLowerClampDuration = autoLowerClampDuration;
        this.autoOperationTotalDuration = autoOperationTotalDuration;
        this.defaultLocalPosition = base.transform.localPosition;
        this.SetupEvents();
    }

    private void SetupEvents()
    {
        TkGridManager.ColliderHelper.OnTriggerEnterAction += this.GridAreaEnter;
        TkGridManager.ColliderHelper.OnTriggerExitAction += this.GridAreaExit;
    }

    private void CleanEvents()
    {
        TkGridManager.ColliderHelper.OnTriggerEnterAction -= this.GridAreaEnter;
        TkGridManager.ColliderHelper.OnTriggerExitAction -= this.GridAreaExit;
    }

    private void FixedUpdate()
    {
        if (this.bInitialisedHelper)
        {
            // An inactive vehicle runs no state machine and clears any highlight on every step.
            if (this.vehicle.IsActiveVehicle)
            {
                this.CheckCraneClampState();
                this.craneClampFSMHelper.OnUpdateFSM();
            }
            else
            {
                this.ForceToDisableAllHighlight();
            }
        }
    }

    private void OnDestroy()
    {
        if (this.clampTweener != null)
        {
            this.clampTweener.Kill(false);
        }
        this.CleanEvents();
    }

    /// <summary>
    /// Chooses one of four states from grid area and holding. While a grab is still lowering, the
    /// object is not yet a child of the clamp, so no transition is made and the current state is
    /// kept.
    /// </summary>
    private void CheckCraneClampState()
    {
        if (this.isInGridArea)
        {
            if (this.grabbedObject == null)
            {
                this.craneClampFSMHelper.FsmSystem.PerformTransition<object>(TkFSMCraneClampStateID.CraneClampStateID_InGrid_NoGrabbedBlock, null);
            }
            else if (this.grabbedObject.transform.parent == base.transform)
            {
                this.craneClampFSMHelper.FsmSystem.PerformTransition<object>(TkFSMCraneClampStateID.CraneClampStateID_InGrid_GrabbedBlock, null);
            }
        }
        else if (this.grabbedObject == null)
        {
            this.craneClampFSMHelper.FsmSystem.PerformTransition<object>(TkFSMCraneClampStateID.CraneClampStateID_OutGrid_NoGrabbedBlock, null);
        }
        else if (this.grabbedObject.transform.parent == base.transform)
        {
            this.craneClampFSMHelper.FsmSystem.PerformTransition<object>(TkFSMCraneClampStateID.CraneClampStateID_OutGrid_GrabbedBlock, null);
        }
    }

    private void GridAreaEnter(Collider collider)
    {
        // The grid trigger reports every collider that enters it, so only this clamp's own
        // collider changes the flag.
        if (this.bInitialisedHelper && collider == this.clampCollider)
        {
            this.isInGridArea = true;
        }
    }

    private void GridAreaExit(Collider collider)
    {
        if (this.bInitialisedHelper && collider == this.clampCollider)
        {
            this.isInGridArea = false;
        }
    }

    private void ToggleTileVisualEffect(TkTile tile, bool turnOnHighlight)
    {
        if (tile != null)
        {
            // The particle sits half a tile above the stacked blocks: tile y 0, two attached
            // blocks and tile size 1 give y 2.5.
            Vector3 targetPos = new Vector3((float)tile.Position.x, (float)tile.Position.y + (float)tile.AttachBlockList.Count * TkGridManager.TileStandardSize + TkGridManager.TileStandardSize * 0.5f, (float)tile.Position.z);
            if (tile.BaseTile.TileParticlePlayer != null)
            {
                if (turnOnHighlight)
                {
                    Color tilePartcileColour = this.GetTilePartcileColour(tile);
                    this.PlayTileParticle(tile, targetPos, tilePartcileColour);
                }
                else
                {
                    tile.BaseTile.TileParticlePlayer.StopAll(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                }
            }
        }
    }

    private Color GetTilePartcileColour(TkTile tile)
    {
        // Red unless a held building block may go on this tile and the downward ray hits nothing
        // on the TruckCollidible layer.
        Color result = Color.red;
        if (this.grabbedObject != null)
        {
            TkBuildingBlocksBase tkBuildingBlocksBase = this.grabbedObject as TkBuildingBlocksBase;
            if (tkBuildingBlocksBase != null && TkEnvironmentManager.Instance.BuildingBlocksManager.CanPutBlockOnTopOfBuilding(tkBuildingBlocksBase.BlockType, tile) && !this.HasRaycastSpecificLayer(TKLayer.TruckCollidible))
            {
                result = Color.white;
                if (this.OnAllowToPutOnBuilding != null)
                {
                    this.OnAllowToPutOnBuilding();
                }
            }
        }
        return result;
    }

    private void PlayTileParticle(TkTile tile, Vector3 targetPos, Color particleColour)
    {
        // Red adds the ban particle, and any other colour stops it; the highlight plays in both
        // cases, tinted with the colour.
        if (particleColour == Color.red)
        {
            tile.BaseTile.TileParticlePlayer.Play(TkParticleEnum.Block_Square_Ban, new Vector3?(targetPos), null, null, null);
        }
        else
        {
            tile.BaseTile.TileParticlePlayer.Stop(TkParticleEnum.Block_Square_Ban, true);
        }
        tile.BaseTile.TileParticlePlayer.Play(TkParticleEnum.Block_Wall_Square_Highlight, new Vector3?(targetPos), null, null, new Color?(particleColour));
    }

    private void ToggleGrabableObjectVisualEffect(TkGrabableObject grabableObject, bool turnOnHighlight)
    {
        if (grabableObject.ObjectParticlePlayer != null)
        {
            if (turnOnHighlight)
            {
                grabableObject.ObjectParticlePlayer.Play();
            }
            else
            {
                grabableObject.ObjectParticlePlayer.Stop(true);
            }
        }
    }

    private void RaiseCraneClamp()
    {
        this.clampTweener = base.transform.DOLocalMove(this.defaultLocalPosition, this.autoRaiseClampDuration, false).OnUpdate(new TweenCallback(this.ScaleChainByClamp)).SetEase(Ease.OutQuad);
    }

    private void LowerCraneClamp(Vector3 targetPos, TweenCallback<Vector3> OnCompleteCallback)
    {
        // Only the height changes: the clamp moves straight down from its current horizontal
        // position to the target's y, and the full target is passed on to the callback.
        Vector3 b = base.transform.position;
        b.y = targetPos.y;
        this.clampTweener = base.transform.DOMove(b, this.autoLowerClampDuration, false).OnUpdate(new TweenCallback(this.ScaleChainByClamp)).SetEase(Ease.OutQuad);
        this.clampTweener.OnComplete(delegate
        {
            OnCompleteCallback(targetPos);
        });
    }

    private void ScaleChainByClamp()
    {
        float num = Mathf.Abs(base.transform.localPosition.y - this.defaultLocalPosition.y);
        // Chain length is twice the clamp's vertical distance from rest and never below 1: lowered
        // 3 units gives 6, lowered 0.3 gives 1.
        float y = Mathf.Clamp(num * 2f, 1f, 2.14748365E+09f);
        this.chainTrans.localScale = new Vector3(1f, y, 1f);
    }

    private void ResetBlockInfoAfterGrabbed()
    {
        if (this.grabbedObject != null)
        {
            TkBuildingBlocksBase tkBuildingBlocksBase = this.grabbedObject as TkBuildingBlocksBase;
            // Snaps the object under the clamp, flipped 180 degrees on Z, then parents it and
            // freezes its rigidbody so it moves with the clamp.
            this.grabbedObject.transform.position = this.clampCenterTrans.position + this.clampOffsetPositon;
            this.grabbedObject.transform.eulerAngles = new Vector3(0f, 0f, 180f);
            this.grabbedObject.ObjectRaycastHelper.ScaleToBigSize();
            this.grabbedObject.SetParent(false, base.transform);
            this.grabbedObject.ObjectPhysicHelper.ModifyBlockRigidbody(false, true, RigidbodyConstraints.FreezeAll, false);
            // Plain grabbable objects only change layer. Building blocks are also detached from
            // their current placement, shrunk to half size over 0.3, marked Busy and made
            // indestructible while carried.
            if (tkBuildingBlocksBase == null)
            {
                TKLayer.SetLayer(this.grabbedObject.gameObject, TKLayer.Default);
            }
            else
            {
                tkBuildingBlocksBase.TryRemoveCurrentBlock();
                tkBuildingBlocksBase.BlockTransformHelper.ScaleToHalfSize(0.3f);
                tkBuildingBlocksBase.ChangeBlockState(BlockState.Busy);
                tkBuildingBlocksBase.ToggleDestruction(false);
                TKLayer.SetLayer(tkBuildingBlocksBase.NormalBlockHelper.gameObject, TKLayer.Default);
            }
            // Listeners such as the crane sound helper react here, after the object is attached.
            if (this.OnGrabbedObjectAction != null)
            {
                this.OnGrabbedObjectAction();
            }
        }
    }

    private void OnGrabBlock(Vector3 targetPos)
    {
        this.ResetBlockInfoAfterGrabbed();
        this.RaiseCraneClamp();
    }

    private void OnDropBlock(Vector3 targetPos)
    {
        this.DropBlockInstantly(targetPos);
        this.RaiseCraneClamp();
    }

    private void ForceToDisableAllHighlight()
    {
        // Going through the toggles also resets the stored hovered collider, object and tile to
        // null.
        this.ToggleBlockGrid(this.currentHitCollider, false);
        this.ToggleTile(this.currentHitTile, false);
    }

    public bool HasRaycastSpecificLayer(LayerMask layerMask)
    {
        // Casts 1000 units straight down from the clamp; a hit on any of the given layers counts.
        return Physics.Raycast(base.transform.position, Vector3.down, 1000f, layerMask);
    }

    public void ToggleTile(TkTile tile, bool turnOnHighlight)
    {
        this.ToggleTileVisualEffect(tile, turnOnHighlight);
        this.currentHitTile = ((!turnOnHighlight) ? null : tile);
    }

    public void ToggleBlockGrid(Collider collider, bool turnOnHighlight)
    {
        TkGrabableObject grabableObject = null;
        if (collider != null && this.TryFindGrabableObject(collider, out grabableObject))
        {
            this.ToggleGrabableObjectVisualEffect(grabableObject, turnOnHighlight);
        }
        // A collider with no grabbable object is still recorded as hovered, but HitGrabableObject
        // stays null.
        this.currentHitGrabableObject = ((!turnOnHighlight) ? null : grabableObject);
        this.currentHitCollider = ((!turnOnHighlight) ? null : collider);
    }

    public bool HasOnNewGridTileInGridArea()
    {
        bool result = false;
        TkTile newTile = null;
        // When no tile lies under the clamp centre, false is returned and the old tile keeps its
        // highlight.
        if (TkGridManager.TryGetTileByPosition(this.clampCenterTrans.position, out newTile) && newTile != this.currentHitTile)
        {
            this.ToggleTile(this.currentHitTile, false);
            this.ToggleTile(newTile, true);
            result = true;
        }
        return result;
    }

    public bool TrySwitchToNewBuildingBlock(RaycastHit hit)
    {
        // Compared by collider, so a different collider on the same object counts as a new block.
        if (hit.collider != this.currentHitCollider)
        {
            this.ToggleBlockGrid(this.currentHitCollider, false);
            this.ToggleBlockGrid(hit.collider, true);
            return true;
        }
        return false;
    }

    public bool TryFindGrabableObject(Collider hitCollider, out TkGrabableObject grabableObject)
    {
        // Searches the collider's object and its ancestors; combined roof blocks are rejected and
        // reported as not grabbable.
        grabableObject = hitCollider.GetComponentInParent<TkGrabableObject>();
        TkBuildingBlocksBase tkBuildingBlocksBase = grabableObject as TkBuildingBlocksBase;
        if (tkBuildingBlocksBase != null && tkBuildingBlocksBase.BlockType == TkBlockType.ROOF_COMBINED)
        {
            grabableObject = null;
        }
        return grabableObject != null;
    }

    public void GrabBlock(Vector3 targetPos)
    {
        // Takes whatever is hovered at call time; if that is null, the clamp still lowers and
        // rises but nothing is attached.
        this.grabbedObject = this.currentHitGrabableObject;
        this.LowerCraneClamp(targetPos, new TweenCallback<Vector3>(this.OnGrabBlock));
    }

    public void DropBlock(Vector3 targetPos)
    {
        this.LowerCraneClamp(targetPos, new TweenCallback<Vector3>(this.OnDropBlock));
    }

    public void DropBlockInstantly(Vector3 targetPos)
    {
        // Does nothing when the clamp holds nothing.
        if (this.grabbedObject != null)
        {
            TkBuildingBlocksBase tkBuildingBlocksBase = this.grabbedObject as TkBuildingBlocksBase;
            this.grabbedObject.transform.position = targetPos;
            // The object is unparented, pushed down with the configured impulse and handed back to
            // physics; blocks also regain the Collidible layer, reset their decorations and become
            // Available.
            this.grabbedObject.SetParent(true, null);
            this.grabbedObject.ObjectPhysicHelper.AddForce(Vector3.down, this.forceOnObject, ForceMode.Impulse);
            this.grabbedObject.ObjectPhysicHelper.ModifyBlockRigidbody(true, false, RigidbodyConstraints.None, false);
            if (tkBuildingBlocksBase == null)
            {
                TKLayer.SetLayer(this.grabbedObject.gameObject, TKLayer.Collidible);
            }
            else
            {
                TKLayer.SetLayer(tkBuildingBlocksBase.NormalBlockHelper.gameObject, TKLayer.Collidible);
                tkBuildingBlocksBase.BlockDecorationHelper.ResetDecorationFromGamePlay(false);
                tkBuildingBlocksBase.ChangeBlockState(BlockState.Available);
            }
            // Cleared before the drop event fires, so listeners see an empty clamp.
            this.grabbedObject = null;
            if (this.OnDroppedObjectAction != null)
            {
                this.OnDroppedObjectAction();
            }
        }
    }
}
