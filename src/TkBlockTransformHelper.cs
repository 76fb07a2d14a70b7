/*
 * Tracks which grid tile a block sits on, scales it, and pushes it one tile along the grid
 * together with every stacked block in the way. TryGetTargetPosition sets the current tile index
 * from the block's world position. TrySnapToNeighbouringTile then uses CanPushNeibouringTile to
 * walk tiles in the push direction, recording each occupied tile until an empty one is found.
 * SnapAllBlocksOnCurrentTileToOffsetTile moves every block on those tiles by one tile, each
 * through its own helper, which tweens it, adds it to the destination tile and updates its tile
 * index.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Handle block scaling and snapping on the grid
/// </summary>
public class TkBlockTransformHelper
{
    private const float scaleDuration = 0.3f;
    private const float moveInGridDuration = 1f;

    /// <summary>
    /// Starts as an out-of-grid sentinel until TryGetTargetPosition or a snap assigns a real tile.
    /// </summary>
    private TkTileIndex tileIndex = new TkTileIndex(int.MinValue, int.MinValue);
    private TkBuildingBlocksBase buildingBlock;

    /// <summary>
    /// Tiles whose blocks a push will move, ordered from the pushing block's tile outward; it is
    /// emptied whenever a push is refused.
    /// </summary>
    private List<TkTileIndex> pushedTileIndexList = new List<TkTileIndex>();

    private Tween moveTweener;
    private Tween scaleTween;

    /// <summary>
    /// Other blocks' helpers read this when deciding whether the chain of blocks ahead can move.
    /// </summary>
    public bool IsPushable = true;

    public TkTileIndex TileIndex { get { return tileIndex; } }
    public float MoveInGridDuration { get { return moveInGridDuration; } }

    public TkBlockTransformHelper(TkBuildingBlocksBase block)
    {
        this.buildingBlock = block;
        SetupEvents();
    }

    public void Destroy()
    {
        TkUtils.KillTween(scaleTween, false);
        TkUtils.KillTween(moveTweener, false);

        if (buildingBlock != null)
        {
            buildingBlock.OnBuildBuildingAction -= ScaleToDefaultSize;

            // The neighbour handler is removed only while the environment manager instance exists.
            if (TkEnvironmentManager.Instance != null)
            {
                buildingBlock.OnBuildBuildingAction -= SetCurrentBlockNeighbours;
            }
        }
    }

    public bool TryGetTargetPosition(out Vector3? targetPos, out TkTile tile)
    {
        targetPos = null;
        tile = null;

        if (buildingBlock != null)
        {
            // Overwrites tileIndex with the tile under the block even when no free slot is found
            // afterwards.
            if (TkGridManager.TryGetTileIndexByPosition(buildingBlock.transform.position, out tileIndex, false))
            {
                // Linear scan for the tile object with this index; the method returns true only
                // when the slot lookup produced a position.
                for (int i = 0; i < TkGridManager.TileList.Count; i++)
                {
                    if (TkGridManager.TileList[i].Index == tileIndex)
                    {
                    
                        tile = TkGridManager.TileList[i];
                        TkGridManager.TryGetEmptySlotPositionOnTile(out targetPos, tile);
                        break;
                    }
                }
            }
        }

        return targetPos != null;
    }

    public void ScaleToDefaultSize()
    {
        TkUtils.KillTween(scaleTween, false);
        // Runs on each build event; the OutBounce ease gives a pop back to full scale.
        scaleTween = buildingBlock.transform.DOScale(Vector3.one, scaleDuration).SetEase(Ease.OutBounce);
    }

    public void ScaleToHalfSize(float scaleTime = scaleDuration)
    {
        TkUtils.KillTween(scaleTween, false);
        scaleTween = buildingBlock.transform.DOScale(Vector3.one * 0.5f, scaleTime);
    }

    public void ScaleToHalfSizeInstantly()
    {
        TkUtils.KillTween(scaleTween, false);
        // Any running scale tween is killed first so it cannot overwrite this direct assignment.
        buildingBlock.transform.localScale = Vector3.one * 0.5f;
    }

    public bool TrySnapToNeighbouringTile(int offsetRow, int offsetLine)
    {
        bool snapSuccess = false;
        // Cleared up front so tiles recorded by an earlier push are not moved again.
        pushedTileIndexList.Clear();

        if (CanPushNeibouringTile(offsetRow, offsetLine) == true)
        {
            SnapAllBlocksOnCurrentTileToOffsetTile(offsetRow, offsetLine);
            snapSuccess = true;
        }

        return snapSuccess;

    }

    public bool TryGetBlockLevel(out int blockLevel)
    {
        bool blockLevelFound = false;
        blockLevel = -1;

        TkTileIndex tempTileIndex;
        
        // A combined roof spans several tiles, so its level is read from the first tile it
        // occupies.
        if (buildingBlock.BlockType == TkBlockType.ROOF_COMBINED)
        {
            TkBuildingBlockCombinedRoof combinedRoof = ((TkBuildingBlockCombinedRoof)buildingBlock);
            tempTileIndex = combinedRoof.OccupiedTileList[0].Index;
        }
        else
        {
            tempTileIndex = this.tileIndex;
        }

        TkTile tile = TkGridManager.tileTable[tempTileIndex.Row, tempTileIndex.Line];
        if (tile.AttachBlockList.Contains(buildingBlock))
        {
            // The level is the block's position in the tile's stack, 0 for the bottom; it stays -1
            // when the block is not in that list.
            blockLevel = tile.AttachBlockList.IndexOf(buildingBlock);
            blockLevelFound = true;
        }

        return blockLevelFound;
    }

    private void SetupEvents()
    {
        this.buildingBlock.OnBuildBuildingAction += ScaleToDefaultSize;
        this.buildingBlock.OnBuildBuildingAction += SetCurrentBlockNeighbours;
    }

    private void SetCurrentBlockNeighbours()
    {
        TkEnvironmentManager.Instance.BuildingBlocksManager.DestructionModeHelper.SetBlockNeighbours(buildingBlock);
    }

    private bool CanPushNeibouringTile(int offsetRow, int offsetLine)
    {
        bool canPushBlock = false;
        TkTileIndex tempTileIndex = new TkTileIndex(this.tileIndex.Row, this.tileIndex.Line);
        // Example: a grid of 5 rows, block at row 2, offsetRow 1 gives 5 - 2 - 1 = 2, so at most
        // rows 3 and 4 are checked.
        int tileAvailableLeft = GetSpaceLeftOnSpecificDirection(offsetRow, offsetLine, tempTileIndex);

        for (int i = 0; i < tileAvailableLeft; i++)
        {
            if (TkGridManager.TryCheckValidIndex(tempTileIndex.Row + offsetRow, tempTileIndex.Line + offsetLine))
            {
                // Each tile passed is recorded, starting with the pushing block's own tile, before
                // the tile ahead is examined.
                pushedTileIndexList.Add(tempTileIndex);

                // An empty tile ends the chain. Continuing the example: row 3 empty gives the list
                // [2]; row 3 full but pushable and row 4 empty gives [2, 3]; row 4 also full
                // exhausts the loop and the push is refused.
                if (TkGridManager.tileTable[tempTileIndex.Row + offsetRow, tempTileIndex.Line + offsetLine].AttachBlockList.Count <= 0)
                {
                    canPushBlock = true;
                    break;
                }
                else
                {
                    // Just check first block in this tile, because tile's group of blocks are all having the same pushable property
                    if (TkGridManager.tileTable[tempTileIndex.Row + offsetRow, tempTileIndex.Line + offsetLine].AttachBlockList[0].BlockTransformHelper.IsPushable == false)
                    {
                        canPushBlock = false;
                        break;
                    }
                    else
                    {
                        tempTileIndex = new TkTileIndex(tempTileIndex.Row + offsetRow, tempTileIndex.Line + offsetLine);
                    }
                }
            }
        }

        if (canPushBlock == false)
        {
            pushedTileIndexList.Clear();
        }

        return canPushBlock;
    }

    /// <summary>
    /// Counts the tiles between the index and the grid edge along one axis. A nonzero row offset
    /// takes precedence over the line offset, and zero offsets give 0, which refuses the push.
    /// </summary>
    private int GetSpaceLeftOnSpecificDirection(int offsetRow, int offsetLine, TkTileIndex tempTileIndex)
    {
        int pushAmount = 0;
        if (offsetRow != 0)
        {
            pushAmount = offsetRow >= 0 ? TkGridManager.Instance.GridSize.Row - tempTileIndex.Row - 1 : tempTileIndex.Row;
        }
        else if (offsetLine != 0)
        {
            pushAmount = offsetLine >= 0 ? TkGridManager.Instance.GridSize.Line - tempTileIndex.Line - 1 : tempTileIndex.Line;
        }
        return pushAmount;
    }

    private void SnapAllBlocksOnCurrentTileToOffsetTile(int offsetRow, int offsetLine)
    {
        // A push is ignored while this helper's previous move tween is still playing.
        if (moveTweener == null || moveTweener.IsPlaying() == false) // not snapping
        {
            // Farthest tile first: its blocks move into the empty tile before the tile behind adds
            // blocks to it, so no block is picked up twice.
            for (int i = pushedTileIndexList.Count - 1; i >= 0; i--)
            {
                TkTile tile = TkGridManager.tileTable[pushedTileIndexList[i].Row, pushedTileIndexList[i].Line];

                for (int j = 0; j < tile.AttachBlockList.Count; j++)
                {
                    // Each block keeps its stack position j on the destination tile.
                    tile.AttachBlockList[j].BlockTransformHelper.SnapToOffsetTile(offsetRow, offsetLine, j);
                }

                // Removal runs backwards so the indices of blocks still to be removed stay valid.
                for (int j = tile.AttachBlockList.Count - 1; j >= 0; j--)
                {
                    tile.RemoveBuldingBlock(tile.AttachBlockList[j], false);
                }
            }
        }
    }

    private void SnapToOffsetTile(int offsetRow, int offsetLine, int level)
    {
        TkTileIndex offsetTileIndex = new TkTileIndex(this.tileIndex.Row + offsetRow, this.tileIndex.Line + offsetLine);
        // Y is the centre of stack slot level; with a tile size of 1, level 0 sits at tile y + 0.5
        // and level 2 at tile y + 2.5.
        Vector3 targetPos = new Vector3(TkGridManager.tileTable[offsetTileIndex.Row, offsetTileIndex.Line].Position.x,
                                             TkGridManager.tileTable[offsetTileIndex.Row, offsetTileIndex.Line].Position.y + level*TkGridManager.TileStandardSize + TkGridManager.TileStandardSize * 0.5f,
                                             TkGridManager.tileTable[offsetTileIndex.Row, offsetTileIndex.Line].Position.z);

        // Don't add force for this tween
        moveTweener = buildingBlock.transform.DOMove(targetPos, moveInGridDuration).SetEase(Ease.OutCubic);

        // The destination tile's list and tileIndex change at once, before the tween reaches the
        // new position.
        TkGridManager.tileTable[offsetTileIndex.Row, offsetTileIndex.Line].AddBuldingBlock(buildingBlock, true);
        this.tileIndex = offsetTileIndex;
    }
}
