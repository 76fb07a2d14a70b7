using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles all building blocks on map, for single level only.
/// </summary>
public class TkBuildingBlocksManager : MonoBehaviour
{
    #region serializable field

    /// <summary>
    /// Block configurations for all block types.
    /// </summary>
    [SerializeField]
    private BlockConfiguration[] blocks;

    /// <summary>
    /// decoration configurations for all decoration types
    /// </summary>
    [SerializeField]
    private TkDecorationConfiguration[] decorations;

    #endregion serializable field

    #region private member

    /// <summary>
    /// building block level limit.
    /// </summary>
    [SerializeField]
    private int buildingLevelLimit = 5;

    /// <summary>
    /// building block spawn limit.
    /// </summary>
    [SerializeField]
    private int blocksOnMapLimit = 20;

    /// <summary>
    /// minimum count of blocks to check for connecting number.
    /// </summary>
    [SerializeField]
    private int minCountOfConnectingBlocks = 3;

    /// <summary>
    /// blocks decoration manager
    /// </summary>
    private TkBuildingBlocksDecorationManager decorationManager;

    /// <summary>
    /// destruction mode helper
    /// </summary>
    private TkDestructionModeHelper destructionModeHelper;

    /// <summary>
    /// total blocks on map
    /// </summary>
    private int totalBlocksOnMap;

    /// <summary>
    /// list of available blocks on map.
    /// </summary>
    private List<TkBuildingBlocksBase> availableBlocksOnMap;

    #endregion private member

    #region Fields

    /// <summary>
    /// Building block level limit.
    /// </summary>
    public int BuildingLevelLimit
    {
        get
        {
            return buildingLevelLimit;
        }
    }

    /// <summary>
    /// Getting the decoration manager
    /// </summary>
    public TkBuildingBlocksDecorationManager DecorationManager
    {
        get
        {
            return decorationManager;
        }
    }

    /// <summary>
    /// Getting the destruction mode helper.
    /// </summary>
    public TkDestructionModeHelper DestructionModeHelper
    {
        get
        {
            return destructionModeHelper;
        }
    }

    /// <summary>
    /// minimum count of connecting blocks.
    /// </summary>
    public int MinCountOfConnectingBlocks
    {
        get
        {
            return minCountOfConnectingBlocks;
        }
    }

    #endregion Fields

    /// <summary>
    /// Initializes building blocks manager.
    /// </summary>
    public void Initialise()
    {
        decorationManager = new TkBuildingBlocksDecorationManager(this, decorations);
        destructionModeHelper = new TkDestructionModeHelper(this);
        availableBlocksOnMap = new List<TkBuildingBlocksBase>();
    }

    /// <summary>
    /// Trying to spawn a block with blockType, blockMaterial, blockShape with targetColour.
    /// </summary>
    /// <param name="blockType">Block type to spawn</param>
    /// <param name="blockMaterial">Block material to spawn</param>
    /// <param name="blockShape">Block shape to spawn</param>
    /// <param name="blockColour">Block colour to spawn</param>
    /// <param name="spawnPosition">Spawn position for block</param>
    /// <param name="block">output block</param>
    /// <returns>True if an instance could be created</returns>
    public bool TrySpawnBlock(TkBlockType blockType, TkBlockMaterial blockMaterial, TkBlockShape blockShape, Color blockColour, Vector3 spawnPosition, out TkBuildingBlocksBase block)
    {
        block = null;
        bool spawned = false;

        // destroy first available block if over limit
        CheckLimit();

        // find and instantiate block conditions.
        foreach (BlockConfiguration configuration in blocks)
        {
            // Looks up the type, then the material, then the shape; no match leaves block null and
            // returns false.
            if (configuration.blockType == blockType)
            {
                foreach (BlockInfo blockInfo in configuration.blockInfos)
                {
                    if (blockInfo.blockMaterial == blockMaterial)
                    {
                        foreach (BlockShapesInfo blockShapeInfo in blockInfo.BlockShapeInfos)
                        {
                            if (blockShapeInfo.blockShape == blockShape)
                            {
                                block = InstantiateBlockPrefab(blockShapeInfo.blockPrefab.gameObject, spawnPosition, Quaternion.identity);
                                if (block != null)
                                {
                                    // Subscribing before setting the Available state makes the new
                                    // block counted toward the limit.
                                    block.OnBlockStateChangedAction += OnBlockStateChanged;
                                    block.ChangeBlockState(BlockState.Available);
                                    block.BlockRenderHelper.SetBlockColour(blockColour);
                                    spawned = true;
                                    // Leaves only the shape loop; the outer loops keep scanning
                                    // the other entries.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        return spawned;
    }

    /// <summary>
    /// Check if block can be placed based on specified block type and tile.
    /// <para>@return T bool true : can put block on the tile.</para>
    /// </summary>
    public bool CanPutBlockOnTopOfBuilding(TkBlockType blockType, TkTile tile)
    {
        bool canPlace = false;

        int BlockCountOnTile = tile.AttachBlockList.Count;
        // A tile holding the level limit or more accepts nothing.
        if (BlockCountOnTile < buildingLevelLimit)
        {
            switch (blockType)
            {
                case TkBlockType.WALL:
                    // A wall goes on an empty tile, or under the second-to-last level and not on a
                    // roof; with limit 5, walls fit on 0 to 3 blocks so a roof can still go on
                    // top.
                    canPlace = BlockCountOnTile == 0 || (BlockCountOnTile > 0 && BlockCountOnTile < buildingLevelLimit - 1 && tile.AttachBlockList[BlockCountOnTile - 1].BlockType != TkBlockType.ROOF && tile.AttachBlockList[BlockCountOnTile - 1].BlockType != TkBlockType.ROOF_COMBINED);
                    break;
                case TkBlockType.ROOF:
                    // A roof needs at least one block below it and no roof on top.
                    canPlace = BlockCountOnTile > 0 && tile.AttachBlockList[BlockCountOnTile - 1].BlockType != TkBlockType.ROOF && tile.AttachBlockList[BlockCountOnTile - 1].BlockType != TkBlockType.ROOF_COMBINED;
                    break;
                case TkBlockType.NONE:
                // These types are never placed this way.
                case TkBlockType.ROOF_COMBINED:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("blockType", blockType, "can not be found in Enum");
            }
        }

        return canPlace;
    }

    #region Cleanup

    /// <summary>
    /// Clean events when destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (decorationManager != null)
        {
            decorationManager.CleanEvents();
        }
    }

    #endregion Cleanup

    #region private methods

    /// <summary>
    /// Counting available blocks. Counting again while new state is set.
    /// </summary>
    /// <param name="block"></param>
    private void OnBlockStateChanged(TkBuildingBlocksBase block)
    {
        if (block.GetBlockState == BlockState.Available)
        {
            // The Contains checks keep the count correct when the same state is reported twice.
            if (!availableBlocksOnMap.Contains(block))
            {
                availableBlocksOnMap.Add(block);
                ++totalBlocksOnMap;
            }
        }
        else
        {
            if (availableBlocksOnMap.Contains(block))
            {
                availableBlocksOnMap.Remove(block);
                --totalBlocksOnMap;
            }
        }
    }

    /// <summary>
    /// Instantiating block prefab.
    /// </summary>
    /// <param name="blockPrefab">block prefab</param>
    /// <param name="pos">spawn position</param>
    /// <param name="quaternion">spawn rotation</param>
    /// <returns>Block of prefab</returns>
    private TkBuildingBlocksBase InstantiateBlockPrefab(GameObject blockPrefab, Vector3 pos, Quaternion quaternion)
    {
        TkBuildingBlocksBase block = null;
        GameObject blockObj = Instantiate(blockPrefab, pos, quaternion, transform);
        block = blockObj.GetComponent<TkBuildingBlocksBase>();
        if (block != null)
        {
            block.Initialise();
        }
        else
        {
            // A prefab without a block component is removed and null is returned.
            Destroy(blockObj);
        }

        return block;
    }

    /// <summary>
    /// going destroy the first available block in the list.
    /// </summary>
    private void DestroyFirstFreeBlock()
    {
        if (availableBlocksOnMap.Count > 0)
        {
            // The oldest available block is removed first.
            TkBuildingBlocksBase block = availableBlocksOnMap[0];
            if (block != null)
            {
                TkEnvironmentManager.Instance.ParticleHelper.ShowParticleAt(TkParticleEnum.General_Poof, block.transform.position, 1, 1);
                // Unsubscribed first so destroying it does not report a state change and lower the
                // count a second time.
                block.OnBlockStateChangedAction -= OnBlockStateChanged;
                block.DestroyBlock();
                availableBlocksOnMap.RemoveAt(0);
                --totalBlocksOnMap;
            }
        }
    }

    /// <summary>
    /// Check if building limit reached.
    /// </summary>
    /// <returns>True if max building block limit reached</returns>
    private bool BlockLimitReached()
    {
        // With a limit of 20, the 21st spawn removes one available block first.
        return totalBlocksOnMap >= blocksOnMapLimit;
    }

    /// <summary>
    /// Check block building limit and destroy blocks if needed.
    /// </summary>
    private void CheckLimit()
    {
        if (BlockLimitReached())
        {
            // Get first available block (index 0) and destroy it
            DestroyFirstFreeBlock();
        }
    }

    #endregion private methods
}
