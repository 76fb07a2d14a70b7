using System.Collections.Generic;

/// <summary>
/// Links each built block to the blocks directly below and above it on the grid, so that a block
/// breaking brings down the blocks resting on it. A combined roof rests on all four of its tiles.
/// </summary>
public class TkDestructionModeHelper
{
    private readonly TkBuildingBlocksManager buildingBlocksManager;

    public TkDestructionModeHelper(TkBuildingBlocksManager buildingBlocksManager)
    {
        this.buildingBlocksManager = buildingBlocksManager;
    }

    /// <summary>
    /// Called when a block has been built; a block not standing on any tile gets no links.
    /// </summary>
    public void SetBlockNeighbours(TkBuildingBlocksBase block)
    {
        foreach (TkTile tile in GetTilesUnder(block))
        {
            List<TkBuildingBlocksBase> stack = tile.AttachBlockList;
            int level = stack.IndexOf(block);
            if (level > 0)
            {
                stack[level - 1].DestrutibleBlockHelper.AddBlockAbove(block.DestrutibleBlockHelper);
            }
            if (level >= 0 && level < stack.Count - 1)
            {
                block.DestrutibleBlockHelper.AddBlockAbove(stack[level + 1].DestrutibleBlockHelper);
            }
        }
    }

    private static List<TkTile> GetTilesUnder(TkBuildingBlocksBase block)
    {
        TkBuildingBlockCombinedRoof combinedRoof = block as TkBuildingBlockCombinedRoof;
        if (combinedRoof != null)
        {
            return combinedRoof.OccupiedTileList;
        }

        List<TkTile> tiles = new List<TkTile>();
        TkTileIndex index = block.BlockTransformHelper.TileIndex;
        if (TkGridManager.TryCheckValidIndex(index.Row, index.Line))
        {
            tiles.Add(TkGridManager.tileTable[index.Row, index.Line]);
        }
        return tiles;
    }
}
