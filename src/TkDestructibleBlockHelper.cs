using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block's child that holds its broken look: the pieces, each a TkVacuumObject with a disabled
/// SphereCollider. It stays hidden until the block breaks; then the pieces come loose as vacuumable
/// litter under the chunks tracker, the tiles drop the block through OnBlockDestroyAction, and the
/// blocks resting on it break a moment later.
/// </summary>
public class TkDestructibleBlockHelper : MonoBehaviour
{
    /// <summary>
    /// The tiles holding the block listen here (TkTile.RemoveBuldingBlock), so it has listeners
    /// exactly while the block stands on the grid. The bool asks the tiles to move the block's
    /// meshes out of the capture camera's view.
    /// </summary>
    public Action<TkBuildingBlocksBase, bool> OnBlockDestroyAction;

    private TkBuildingBlocksBase buildingBlock;
    private TkBlockSoundHelper blockSoundHelper;
    private TkVacuumObject[] pieces;
    private bool isReadyToDestroy;

    /// <summary>
    /// Blocks directly above this one, which break when it breaks, and directly below it; both
    /// are recorded by TkDestructionModeHelper when a block is built.
    /// </summary>
    private readonly List<TkDestructibleBlockHelper> blocksAbove = new List<TkDestructibleBlockHelper>();
    private readonly List<TkDestructibleBlockHelper> blocksBelow = new List<TkDestructibleBlockHelper>();

    /// <summary>
    /// True from the moment the block breaks, while it leaves the grid and waits to be destroyed.
    /// </summary>
    public bool IsReadyToDestroy { get { return this.isReadyToDestroy; } }

    /// <summary>
    /// The sound helper is null for blocks without one; they break silently.
    /// </summary>
    public void Initialise(TkBuildingBlocksBase buildingBlock, TkBlockSoundHelper blockSoundHelper)
    {
        this.buildingBlock = buildingBlock;
        this.blockSoundHelper = blockSoundHelper;
        // Read while this object is still active: the block hides it right after set-up.
        this.pieces = GetComponentsInChildren<TkVacuumObject>();
    }

    /// <summary>
    /// Records that the given block rests directly on this one.
    /// </summary>
    public void AddBlockAbove(TkDestructibleBlockHelper blockAbove)
    {
        if (blockAbove != this && !this.blocksAbove.Contains(blockAbove))
        {
            this.blocksAbove.Add(blockAbove);
            blockAbove.blocksBelow.Add(this);
        }
    }

    /// <summary>
    /// Unlinks the block from the blocks above and below it; the tiles call it when they drop the
    /// block.
    /// </summary>
    public void DeregisterFromNeighbours()
    {
        foreach (TkDestructibleBlockHelper below in this.blocksBelow)
        {
            below.blocksAbove.Remove(this);
        }
        foreach (TkDestructibleBlockHelper above in this.blocksAbove)
        {
            above.blocksBelow.Remove(this);
        }
        this.blocksBelow.Clear();
        this.blocksAbove.Clear();
    }

    /// <summary>
    /// Clean-up for a block destroyed without breaking.
    /// </summary>
    public void Destroy()
    {
        DeregisterFromNeighbours();
        this.OnBlockDestroyAction = null;
    }

    /// <summary>
    /// Breaks the block if it stands on the grid; wreckingObject is the object that hit it, or
    /// null when the block below it broke.
    /// </summary>
    public void Break(TkWreckingObject wreckingObject)
    {
        if (this.isReadyToDestroy || this.OnBlockDestroyAction == null)
        {
            return;
        }

        this.isReadyToDestroy = true;
        List<TkDestructibleBlockHelper> resting = new List<TkDestructibleBlockHelper>(this.blocksAbove);

        if (wreckingObject != null)
        {
            wreckingObject.EnteredDestructible();
        }

        this.buildingBlock.ToggleDestruction(true);
        if (this.blockSoundHelper != null)
        {
            this.blockSoundHelper.PlayDestructionSound();
        }
        TkEnvironmentManager.Instance.ParticleHelper.ShowParticleAt(TkParticleEnum.General_BuildingBlockDestruction01, this.buildingBlock.transform.position);

        // The tiles drop the block, which also unlinks it from its neighbours.
        this.OnBlockDestroyAction(this.buildingBlock, true);
        this.OnBlockDestroyAction = null;

        ReleasePieces();

        float delay = TkDestructionSettings.Instance.ChainBreakDelay;
        foreach (TkDestructibleBlockHelper above in resting)
        {
            InvokeHelper.Invoke(() =>
            {
                if (above != null)
                {
                    above.Break(null);
                }
            }, delay);
        }

        this.buildingBlock.DestroyBlock();
    }

    /// <summary>
    /// Hands the pieces to the chunks tracker as loose bodies that the cleaning truck can vacuum
    /// once they have settled.
    /// </summary>
    private void ReleasePieces()
    {
        TkDestructionSettings settings = TkDestructionSettings.Instance;
        TkChunksInBuildingAreaTracker tracker = TkEnvironmentManager.Instance.BuildingAreaChunksTracker;

        foreach (TkVacuumObject piece in this.pieces)
        {
            piece.transform.SetParent(tracker != null ? tracker.transform : null, true);
            // The tiles moved the block's meshes to the capture-ignored layer; the vacuum only
            // takes objects on its own layer.
            TKLayer.SetLayer(piece.gameObject, TKLayer.VacuumableObject);

            Rigidbody body = piece.GetComponent<Rigidbody>();
            if (body == null)
            {
                body = piece.gameObject.AddComponent<Rigidbody>();
            }
            body.isKinematic = false;
            body.useGravity = true;
            body.velocity = Vector3.up * settings.PieceBurstSpeed;

            piece.AssignRigidbody(body);
            piece.ActivateCollider();
            piece.ToggleVacuumStatus(false);

            TkVacuumObject settling = piece;
            InvokeHelper.Invoke(() =>
            {
                if (settling != null)
                {
                    settling.ToggleVacuumStatus(true);
                }
            }, settings.PieceSettleTime);
        }
    }
}
