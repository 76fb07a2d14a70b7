using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The big roof (ROOF_COMBINED) that TkRoofCombinationHelper makes from four roofs on a 2x2
/// square. It is spawned at the square's centre and stands on all four tiles: each tile lists it,
/// and the tiles are kept in OccupiedTileList. It is not a TkBuildingBlocksRoof, so it never
/// combines again.
/// </summary>
public class TkBuildingBlockCombinedRoof : TkBuildingBlocksBase
{
    private readonly List<TkTile> occupiedTileList = new List<TkTile>();

    /// <summary>
    /// The four tiles under the roof, empty until it is built.
    /// </summary>
    public List<TkTile> OccupiedTileList { get { return this.occupiedTileList; } }

    /// <summary>
    /// Builds the roof on the four tiles whose centres lie within a tile of its position, when
    /// there are four and each has room at the same level.
    /// </summary>
    public override void BuildBlocks(bool isSavable)
    {
        if (this.blockState != BlockState.Available)
        {
            return;
        }

        List<TkTile> tiles = new List<TkTile>();
        float reach = TkGridManager.TileStandardSize;
        foreach (TkTile tile in TkGridManager.TileList)
        {
            if (Mathf.Abs(tile.Position.x - transform.position.x) < reach && Mathf.Abs(tile.Position.z - transform.position.z) < reach)
            {
                tiles.Add(tile);
            }
        }

        int level = tiles.Count > 0 ? tiles[0].AttachBlockList.Count : 0;
        if (tiles.Count != 4 || level >= TkEnvironmentManager.Instance.BuildingBlocksManager.BuildingLevelLimit)
        {
            return;
        }
        foreach (TkTile tile in tiles)
        {
            if (tile.AttachBlockList.Count != level)
            {
                return;
            }
        }

        this.occupiedTileList.Clear();
        this.occupiedTileList.AddRange(tiles);
        PutBlockOnBuilding(transform.position, tiles[0], isSavable);
    }

    /// <summary>
    /// Adds the roof to every occupied tile, keeping its position.
    /// </summary>
    public override bool TryAddCurrentBlock(Vector3? targetPos, TkTile tile, bool isPushable = true, bool isSavable = true)
    {
        if (!targetPos.HasValue || tile.AttachBlockList.Contains(this))
        {
            return false;
        }

        transform.position = targetPos.Value;
        transform.rotation = Quaternion.identity;
        foreach (TkTile occupiedTile in this.occupiedTileList)
        {
            occupiedTile.AddBuldingBlock(this, isSavable);
        }
        return true;
    }

    /// <summary>
    /// Takes the roof off all four tiles; the list keeps them, so its level can still be asked.
    /// </summary>
    public override bool TryRemoveCurrentBlock()
    {
        bool success = false;
        foreach (TkTile tile in this.occupiedTileList)
        {
            if (tile.AttachBlockList.Contains(this))
            {
                tile.RemoveBuldingBlock(this, true);
                success = true;
            }
        }
        return success;
    }
}
