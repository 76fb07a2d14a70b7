/*
 * Holds the decoration prefab catalogue keyed by block type and material, spawns decorations onto
 * points, and decides which blocks get decorated. After SetupEvents, each building change reported
 * by the grid regroups blocks level by level into groups of connected neighbours. Every block in a
 * group large enough is asked to attach a decoration, while blocks in smaller groups drop theirs.
 * CleanEvents removes the subscription. Block helpers call TrySpawnDecoration to get a prefab
 * instance chosen by type or at random.
 */
using System.Collections.Generic;
using UnityEngine;

//for the purpose of dictionary key
public class TkDecorationCategoryInfo
{
    /// <summary>
    /// These two values are what == and != compare.
    /// </summary>
    public readonly TkBlockType blockType;
    public readonly TkBlockMaterial blockMaterial;

    public TkDecorationCategoryInfo(TkBlockType blockType, TkBlockMaterial blockMaterial)
    {
        this.blockType = blockType;
        this.blockMaterial = blockMaterial;
    }

    /// <summary>
    /// Compares by value. Both operands must be non-null, since both are dereferenced.
    /// </summary>
    public static bool operator == (TkDecorationCategoryInfo decoTypeInfo1, TkDecorationCategoryInfo decoTypeInfo2)
    {
        return (decoTypeInfo1.blockType == decoTypeInfo2.blockType) && (decoTypeInfo1.blockMaterial == decoTypeInfo2.blockMaterial);
    }

    public static bool operator !=(TkDecorationCategoryInfo decoTypeInfo1, TkDecorationCategoryInfo decoTypeInfo2)
    {
        return (decoTypeInfo1.blockType != decoTypeInfo2.blockType) || !(decoTypeInfo1.blockMaterial == decoTypeInfo2.blockMaterial);
    }

    /// <summary>
    /// Equals and GetHashCode keep object identity, so a Dictionary treats two instances with equal
    /// values as different keys. Lookups therefore scan with == instead of indexing, and duplicate
    /// configuration pairs are both stored.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

public class TkBuildingBlocksDecorationManager
{
    private readonly TkBuildingBlocksManager buildingBlockManager = null;
    private List<TkDecorationConfiguration> decorationsList = null;
    /// <summary>
    /// Catalogue built from configuration. Lists are copied out before use, so the random finder's
    /// removals never reach these entries.
    /// </summary>
    private Dictionary<TkDecorationCategoryInfo, List<DecorationPrefabInfo>> decorationDictionary = new Dictionary<TkDecorationCategoryInfo, List<DecorationPrefabInfo>>();
    /// <summary>
    /// Groups of connected blocks, keyed by creation order. Merged groups stay behind as empty
    /// lists, so keys are not reused within one rebuild.
    /// </summary>
    private Dictionary<int, List<TkBuildingBlocksBase>> neighbourBlocksGroupDic = new Dictionary<int, List<TkBuildingBlocksBase>>();

    public TkBuildingBlocksDecorationManager(TkBuildingBlocksManager buildingBlockManager, TkDecorationConfiguration[] decorations)
    {
        this.buildingBlockManager = buildingBlockManager;
        SetupDecorationDictionary(decorations);
    }

    public void SetupEvents()
    {
        // Each building change rebuilds all groups and resets the decoration of every grouped
        // block.
        TkGridManager.OnBuildingChangedAction += ResetNeighbouringBlocksGroupsAndDecorations;
    }

    public void CleanEvents()
    {
        if (TkGridManager.OnBuildingChangedAction != null)
            TkGridManager.OnBuildingChangedAction -= ResetNeighbouringBlocksGroupsAndDecorations;
    }

    /// <summary>
    /// Fails when no catalogue entry matches the block type and material, or when no prefab fits.
    /// On success a poof particle plays, and the prefab is parented to the point with zero local
    /// offset and rotation. Its decoration component is then returned.
    /// </summary>
    public bool TrySpawnDecoration(TkBlockType blockType, TkBlockMaterial blockMaterial, TkDecorationTypeEnum decorType, int blockLevel, 
                                                                    Transform pointTransform, out TkBuildingBlockDecorationBase decoration)
    {
        decoration = null;
        List<DecorationPrefabInfo> decorationPrefabsList = null;
        GameObject decorPrefab = null;

        if (TryGetDecorationPrefabsList(blockType, blockMaterial, out decorationPrefabsList))
        {
            if (TryFindDecorationPrefab(decorationPrefabsList, decorType, blockLevel, out decorPrefab))
            {
                TkEnvironmentManager.Instance.ParticleHelper.ShowParticleAt(TkParticleEnum.General_NewDecorationPoof, pointTransform.position, 1.0f, 1.0f);

                GameObject newDecoration = MonoBehaviour.Instantiate(decorPrefab, pointTransform) as GameObject;
                newDecoration.transform.localPosition = Vector3.zero;
                newDecoration.transform.localRotation = Quaternion.identity;
                // If the prefab lacks the component, the result is null and the method returns
                // false.
                decoration = newDecoration.GetComponent<TkBuildingBlockDecorationBase>();
            }
        }

        return (decoration != null);
    }

    private bool TryFindDecorationPrefab(List<DecorationPrefabInfo> decorationObjectList, TkDecorationTypeEnum decorType, int blockLevel, out GameObject decorPrefab)
    {
        decorPrefab = null;

        // None means a random choice that filters doors by level. Any other type takes the first
        // prefab of that type, whatever the level.
        if (decorType == TkDecorationTypeEnum.None)
        {
            decorPrefab = FindDecorationRandomly(decorationObjectList, blockLevel);
        }
        else
        {
            decorPrefab = FindDecorationSpecifically(decorationObjectList, decorType);
        }

        return (decorPrefab != null);
    }

    /// <summary>
    /// Consumes its list: a door prefab drawn away from level 0 is removed and the draw repeats, so
    /// a list holding only doors ends empty and null is returned. Level -1, used for combined
    /// roofs, is not 0, so doors are excluded there too.
    /// </summary>
    private GameObject FindDecorationRandomly(List<DecorationPrefabInfo> tempDecorationObjectList, int blockLevel)
    {
        GameObject pickedPrefab = null;
        int rid = -1;

        while (tempDecorationObjectList.Count > 0)
        {
            // For example, with 5 prefabs a roll of 613 gives 613 % 5 = 3.
            rid = UnityEngine.Random.Range(0, 1000) % tempDecorationObjectList.Count;

            if (blockLevel != 0)
            {
                if (tempDecorationObjectList[rid].decorationType == TkDecorationTypeEnum.Door_0 ||
                    tempDecorationObjectList[rid].decorationType == TkDecorationTypeEnum.Door_1 ||
                    tempDecorationObjectList[rid].decorationType == TkDecorationTypeEnum.Door_2)
                {
                    //doors only go on the first level

                    tempDecorationObjectList.RemoveAt(rid);
                    continue;
                }
            }

            pickedPrefab = tempDecorationObjectList[rid].decorationPrefab;
            break;
        }

        return pickedPrefab;
    }

    private GameObject FindDecorationSpecifically(List<DecorationPrefabInfo> tempDecorationObjectList, TkDecorationTypeEnum decorType)
    {
        GameObject pickedPrefab = null;

        for (int i = 0; i < tempDecorationObjectList.Count; i++)
        {
            if (decorType == tempDecorationObjectList[i].decorationType)
            {
                pickedPrefab = tempDecorationObjectList[i].decorationPrefab;
                break;
            }
        }

        return pickedPrefab;
    }

    /// <summary>
    /// Flattens each configuration's per-material prefab arrays into entries keyed by block type
    /// and material. Empty arrays get no entry, so those combinations find no prefab.
    /// </summary>
    private void SetupDecorationDictionary(TkDecorationConfiguration[] decorations)
    {
        decorationsList = new List<TkDecorationConfiguration>(decorations);
        TkBlockType blockType = TkBlockType.NONE;
        TkBlockMaterial blockMaterial = TkBlockMaterial.NONE;

        for (int i = 0; i < decorationsList.Count; i++)
        {
            blockType = decorationsList[i].blockType;

            for (int j = 0; j < decorationsList[i].decorationInfos.Length; j++)
            {
                if (decorationsList[i].decorationInfos[j].decorationPrefabInfo.Length > 0)
                {
                    blockMaterial = decorationsList[i].decorationInfos[j].blockMaterial;
                    TkDecorationCategoryInfo decoTypeInfo = new TkDecorationCategoryInfo(blockType, blockMaterial);
                    List<DecorationPrefabInfo> decorationPrefabsList = new List<DecorationPrefabInfo>(decorationsList[i].decorationInfos[j].decorationPrefabInfo);
                    decorationDictionary.Add(decoTypeInfo, decorationPrefabsList);
                }
            }
        }
    }

    /// <summary>
    /// Returns a copy because the random finder removes entries from it. If several keys match, the
    /// last one scanned wins.
    /// </summary>
    private bool TryGetDecorationPrefabsList(TkBlockType blockType, TkBlockMaterial blockMaterial, out List<DecorationPrefabInfo> decorationPrefabsList)
    {
        decorationPrefabsList = null;
        TkDecorationCategoryInfo decoTypeInfo = new TkDecorationCategoryInfo(blockType, blockMaterial);

        foreach (var item in decorationDictionary)
        {
            if (item.Key == decoTypeInfo)
            {
                decorationPrefabsList = new List<DecorationPrefabInfo>(item.Value);
            }
        }

        return (decorationPrefabsList != null);
    }

    /// <summary>
    /// Does nothing while the change is flagged ready to destroy. Otherwise groups are rebuilt from
    /// scratch: at level i, every tile with more than i attached blocks contributes its block at
    /// index i. Decorations are then reset for all groups.
    /// </summary>
    private void ResetNeighbouringBlocksGroupsAndDecorations(bool isReadyToDestroy)
    {
        if (!isReadyToDestroy)
        {
            neighbourBlocksGroupDic.Clear();
            int buildingsLevelLimit = buildingBlockManager.BuildingLevelLimit;
            
            for (int i = 0; i < buildingsLevelLimit; i++)
            {
                for (int j = 0; j < TkGridManager.TileList.Count; j++)
                {
                    if (TkGridManager.TileList[j].AttachBlockList.Count > i)
                    {
                        AddBlockAndItsNeighbourBlocksToDictionary(TkGridManager.TileList[j].AttachBlockList[i], i);
                    }
                }
            }

            ResetAllDecorationsBuilding();
        }
    }

    /// <summary>
    /// Joins the block and its neighbours to the first group that holds any of them, merging any
    /// other such group into it, or else starts a new group.
    /// </summary>
    private void AddBlockAndItsNeighbourBlocksToDictionary(TkBuildingBlocksBase block, int blockLevel)
    {
        bool isInDictionary = false;
        List<TkBuildingBlocksBase> neighbourList = new List<TkBuildingBlocksBase>();
        // Neighbours are looked up on the block's own level.
        TkGridManager.TryGetAllNeighbourBlocks(block.BlockTransformHelper.TileIndex, blockLevel, out neighbourList);

        List<TkBuildingBlocksBase> linkedGroup = null;

        // For example, with groups 0 = {A, B} and 1 = {C}, adding D with neighbours B and C adds D
        // and C to group 0. Group 1 also links through C, so it is merged into group 0 and
        // cleared, leaving 0 = {A, B, D, C} and 1 = {}.
        foreach (var item in neighbourBlocksGroupDic)
        {
            bool isLinked = item.Value.Contains(block);
            for (int i = 0; i < neighbourList.Count && !isLinked; i++)
            {
                isLinked = item.Value.Contains(neighbourList[i]);
            }

            if (!isLinked)
            {
                continue;
            }

            if (linkedGroup == null)
            {
                isInDictionary = true;
                linkedGroup = item.Value;

                if (!linkedGroup.Contains(block))
                {
                    linkedGroup.Add(block);
                }

                for (int i = 0; i < neighbourList.Count; i++)
                {
                    if (!linkedGroup.Contains(neighbourList[i]))
                    {
                        linkedGroup.Add(neighbourList[i]);
                    }
                }
            }
            else
            {
                // Another group sharing a block is merged into the first one and left empty.
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (!linkedGroup.Contains(item.Value[i]))
                    {
                        linkedGroup.Add(item.Value[i]);
                    }
                }
                item.Value.Clear();
            }
        }

        if (!isInDictionary)
        {
            // Count is the next unused key because cleared groups are never removed.
            int key = neighbourBlocksGroupDic.Count;
            List<TkBuildingBlocksBase> tempList = new List<TkBuildingBlocksBase>();
            tempList.Add(block);
            tempList.AddRange(neighbourList);
            neighbourBlocksGroupDic.Add(key, tempList);
        }
    }

    private void ResetAllDecorationsBuilding()
    {
        foreach (var item in neighbourBlocksGroupDic)
        {
            bool isBuilt = false;
            // For example, with a minimum of 3, a group of 2 blocks counts as unbuilt and its
            // blocks detach. Empty merged groups have no blocks to reset.
            if (item.Value.Count >= buildingBlockManager.MinCountOfConnectingBlocks)
            {
                isBuilt = true;
            }

            for (int i = 0; i < item.Value.Count; i++)
            {
                // Blocks without a decoration helper are skipped.
                if (item.Value[i].BlockDecorationHelper != null)
                {
                    item.Value[i].BlockDecorationHelper.ResetDecorationFromGamePlay(isBuilt);
                }
            }
        }
    }
}
