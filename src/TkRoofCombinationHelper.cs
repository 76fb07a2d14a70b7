/*
 * On each build event of its roof, looks for three neighbouring roofs at the same stack level that
 * fill a 2x2 square with this roof, and replaces the four with one combined roof. Candidate
 * squares come from the offset table, and the square with the highest summed tile weight wins. The
 * chosen roofs are removed from their tiles and hidden, a combined roof is spawned at the square's
 * centre with the majority material, shape and colour, then built and announced through
 * OnCombinedRoofAction, and the originals are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handle roof combination, called by event. Only roofs can be combined (walls, pillars and floors are static)
/// </summary>
public class TkRoofCombinationHelper
{
    private TkBuildingBlocksRoof roof;

    /// <summary>
    /// Each row lists, as (row, line) offsets, the three other tiles of one 2x2 square with the
    /// current tile at a corner; row 0 is the square toward lower row and lower line.
    /// </summary>
    private Vector2[,] neighbourIndexOnSameLevel = new Vector2[,] {
        {new Vector2(-1f, 0f), new Vector2(-1f, -1f), new Vector2(0f, -1f)},
        {new Vector2(0f, -1f), new Vector2(1f, -1f), new Vector2(1f, 0f)},
        {new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f)},
        {new Vector2(0f, 1f), new Vector2(-1f, 1f), new Vector2(-1f, 0f)}
    };

    /// <summary>
    /// Reused counters for majority voting, cleared at the start of each combination.
    /// </summary>
    private Dictionary<TkBlockMaterial, int> combinableMaterialDic = new Dictionary<TkBlockMaterial,int>();
    private Dictionary<TkBlockShape, int> combinableShapeDic = new Dictionary<TkBlockShape, int>();
    private Dictionary<Color, int> combinableColourDic = new Dictionary<Color, int>();

    /// <summary>
    /// Invoked after the combined roof has spawned and been built.
    /// </summary>
    public System.Action OnCombinedRoofAction;

    public TkRoofCombinationHelper(TkBuildingBlocksRoof roof)
    {
        this.roof = roof;
        SetupEvents();
    }

    private void SetupEvents()
    {
        if (this.roof != null)
        {            
            this.roof.OnBuildBuildingAction += CombineRooves;
        }
    }

    public void Destroy()
    {
        if (this.roof != null)
        {            
            this.roof.OnBuildBuildingAction -= CombineRooves;
        }
    }

    public void CombineRooves()
    {
        List<TkTile> tileList = new List<TkTile>();
        List<TkBuildingBlocksRoof> combinableRoovesList= new List<TkBuildingBlocksRoof>();
        TkTileIndex index = new TkTileIndex(this.roof.BlockTransformHelper.TileIndex.Row, this.roof.BlockTransformHelper.TileIndex.Line);
        TkTile tile = TkGridManager.tileTable[index.Row, index.Line];
        // Level of the top block on this roof's tile, 0 for the bottom of the stack.
        int currentLevel = tile.AttachBlockList.Count - 1;

        if (TryGetCombinedRooves(index, currentLevel, out combinableRoovesList))
        {
            // The found list holds only the three neighbours, so this roof is added to make four.
            combinableRoovesList.Add(this.roof);

            // Clear tiles
            for (int i = 0; i < combinableRoovesList.Count; i++)
            {
                TkTileIndex currTileIndex = new TkTileIndex(combinableRoovesList[i].BlockTransformHelper.TileIndex.Row, combinableRoovesList[i].BlockTransformHelper.TileIndex.Line);
                TkTile currTile = TkGridManager.tileTable[currTileIndex.Row, currTileIndex.Line];

                // Roofs leave their tiles before the spawn so the centre height is measured from
                // the blocks that remain.
                currTile.RemoveBuldingBlock(combinableRoovesList[i], true);
                combinableRoovesList[i].gameObject.SetActive(false);                

                tileList.Add(currTile);
            }

            // Spawn combined block
            ReplaceCurrentCombinableRooves(tileList, combinableRoovesList);
        }
    }

    private bool TryGetCombinedRooves(TkTileIndex index, int level, out List<TkBuildingBlocksRoof> blockList)
    {
        blockList = null;
        TkBuildingBlocksRoof tempBlock = null;

        int dimen0Length = neighbourIndexOnSameLevel.GetLength(0);
        int dimen1Length = neighbourIndexOnSameLevel.GetLength(1);
        int maxWeight = int.MinValue;
        int tempWeight = int.MinValue;
        List<TkBuildingBlocksRoof> tempBlockList = new List<TkBuildingBlocksRoof>();
        // Tries each of the four squares; a square counts only if all three of its neighbours are
        // valid.
        for (int i = 0; i < dimen0Length; i++)
        {
            tempWeight = 0;
            tempBlockList.Clear();

            for (int j = 0; j < dimen1Length; j++)
            {
                int weight = 0;

                if (TryGetValidNeighbourRoofOnSameLevel(index, level, i, j, out weight, out tempBlock))
                {
                    tempWeight += weight;
                    tempBlockList.Add(tempBlock);
                }
                else
                {
                    // One missing neighbour sets the sum to int.MinValue, which never passes the
                    // strict comparison below, so partial squares are never chosen.
                    tempWeight = int.MinValue;
                    tempBlockList.Clear();
                    break;
                }

            }

            // Strictly greater, so on equal sums the earlier square in the table keeps its place.
            if (maxWeight < tempWeight)
            {
                maxWeight = tempWeight;
                blockList = new List<TkBuildingBlocksRoof>(tempBlockList);
            }
        }

        return blockList != null;
    }

    /// <summary>
    /// Try get valid roof on the same level
    /// </summary>
    private bool TryGetValidNeighbourRoofOnSameLevel(TkTileIndex index, int level, int idxInDimen0, int idxInDimen1, out int weight, out TkBuildingBlocksRoof roof)
    {
        bool roofFound = false;
        weight = int.MinValue;
        roof = null;

        TkTile tile = null;
        Vector2 tempIndexOffsetVector = new Vector2(int.MinValue, int.MinValue);
        int tempRow = int.MinValue;
        int tempLine = int.MinValue;

        tempIndexOffsetVector = neighbourIndexOnSameLevel[idxInDimen0, idxInDimen1];
        tempRow = index.Row + (int)tempIndexOffsetVector.x;
        tempLine = index.Line + (int)tempIndexOffsetVector.y;

        if (TkGridManager.TryCheckValidIndex(tempRow, tempLine))
        {
            tile = TkGridManager.tileTable[tempRow, tempLine];
            // The neighbour's top block must sit at the same level, meaning its stack has the same
            // height as this one.
            if (tile.AttachBlockList.Count - 1 == level)
            {
                // The top block must be a roof; otherwise the cast gives null and the neighbour is
                // rejected.
                roof = tile.AttachBlockList[tile.AttachBlockList.Count - 1] as TkBuildingBlocksRoof;

                if (roof != null)
                {
                    // This tile's weight is added to its square's sum by the caller.
                    weight = TkGridManager.GetTileWeight(tempRow, tempLine);
                    roofFound = true;
                }
            }
        }

        return roofFound;
    }

    private void ReplaceCurrentCombinableRooves(List<TkTile> tileList, List<TkBuildingBlocksRoof> combinableRoovesList)
    {
        TkBuildingBlocksBase roof = null; // this roof is combinationRoof

        TkBlockMaterial finalMaterial = TkBlockMaterial.NONE;
        TkBlockShape finalShape = TkBlockShape.NONE;
        Color finalColor = Color.black;

        GetCombinedRoofMaterial(combinableRoovesList, out finalMaterial, out finalShape, out finalColor);

        // GetCentrePosition never returns null, so Value is read below without a check.
        Vector3? bombinationRoofPos = GetCentrePosition(tileList);

        bool spawnRoofSuccess = TkEnvironmentManager.Instance.BuildingBlocksManager.TrySpawnBlock(TkBlockType.ROOF_COMBINED, finalMaterial, finalShape, finalColor, bombinationRoofPos.Value, out roof);

        if (spawnRoofSuccess)
        {
            // The combined roof is built straight after spawning, before the event fires and the
            // originals are destroyed.
            roof.BuildBlocks(true);

            if (OnCombinedRoofAction != null)
            {
                OnCombinedRoofAction();
            }

            /// Destroy combinable roofs from this current group (Need to keep this syntax)            
            for (int i = 0; i < combinableRoovesList.Count; i++)
            {
                // DestroyImmediate removes the four original roof objects within this same call.
                GameObject.DestroyImmediate(combinableRoovesList[i].gameObject);
            }                     
        }
    }

    private void GetCombinedRoofMaterial(List<TkBuildingBlocksRoof> combinableRoovesList, out TkBlockMaterial finalMaterial, out TkBlockShape finalShape, out Color finalColor)
    {
        finalMaterial = TkBlockMaterial.NONE;
        finalShape = TkBlockShape.NONE;
        finalColor = Color.white;

        combinableMaterialDic.Clear();
        combinableShapeDic.Clear();
        combinableColourDic.Clear();

        // Every roof in the square, including this one, casts one vote for each property.
        for (int i = 0; i < combinableRoovesList.Count; i++)
        {
            CountCombinableRoofMaterial(combinableRoovesList[i].BlockMaterial);
            CountCombinableRoofShape(combinableRoovesList[i].BlockShape);
            CountCombinableRoofColour(combinableRoovesList[i].BlockRenderHelper.CurrentColor);
        }

        finalMaterial = GetCombinationMaterial();
        finalShape = GetCombinationShape();
        finalColor = GetCombinationColour();
    }

    private void CountCombinableRoofMaterial(TkBlockMaterial blockMaterial)
    {
        if (combinableMaterialDic.ContainsKey(blockMaterial))
        {
            combinableMaterialDic[blockMaterial]++;
        }
        else
        {
            combinableMaterialDic.Add(blockMaterial, 1);
        }
    }

    private void CountCombinableRoofShape(TkBlockShape blockShape)
    {
        if (combinableShapeDic.ContainsKey(blockShape))
        {
            combinableShapeDic[blockShape]++;
        }
        else
        {
            combinableShapeDic.Add(blockShape, 1);
        }
    }

    private void CountCombinableRoofColour(Color blockColour)
    {
        if (combinableColourDic.ContainsKey(blockColour))
        {
            combinableColourDic[blockColour]++;
        }
        else
        {
            combinableColourDic.Add(blockColour, 1);
        }
    }

    private TkBlockMaterial GetCombinationMaterial()
    {
        TkBlockMaterial combinationMaterial = TkBlockMaterial.NONE;
        int maxCount = -1;

        // Counts are walked in enumeration order: a higher count takes its key, and a tie with the
        // current best switches to this roof's own material. Example: WOOD 2 and METAL 2 give this
        // roof's material; WOOD 1, METAL 1, STONE 2 ends on STONE because the later higher count
        // overrides.
        foreach (KeyValuePair<TkBlockMaterial, int> pair in combinableMaterialDic)
        {
            if (pair.Value > maxCount)
            {
                maxCount = pair.Value;
                combinationMaterial = pair.Key;
            }
            else if (pair.Value == maxCount)
            {
                maxCount = pair.Value;
                combinationMaterial = this.roof.BlockMaterial;
            }
        }

        return combinationMaterial;
    }

    private TkBlockShape GetCombinationShape()
    {
        TkBlockShape combinationShape = TkBlockShape.NONE;
        int maxCount = -1;

        // Same rule as for materials: a higher count wins and a tie falls back to this roof's
        // shape.
        foreach (KeyValuePair<TkBlockShape, int> pair in combinableShapeDic)
        {
            if (pair.Value > maxCount)
            {
                maxCount = pair.Value;
                combinationShape = pair.Key;
            }
            else if (pair.Value == maxCount)
            {
                maxCount = pair.Value;
                combinationShape = this.roof.BlockShape;
            }
        }

        return combinationShape;
    }

    private Color GetCombinationColour()
    {
        Color combinationColour = Color.white;
        int maxCount = -1;

        // Same rule again for colours, with ties resolving to this roof's current colour.
        foreach (KeyValuePair<Color, int> pair in combinableColourDic)
        {
            if (pair.Value > maxCount)
            {
                maxCount = pair.Value;
                combinationColour = pair.Key;
            }
            else if (pair.Value == maxCount)
            {
                maxCount = pair.Value;
                combinationColour = this.roof.BlockRenderHelper.CurrentColor;
            }
        }

        return combinationColour;
    }

    private Vector3? GetCentrePosition(List<TkTile> tileList)
    {
        Vector3? centrePosition = null;

        float x = 0f, y = 0f, z = 0f;
        for (int i = 0; i < tileList.Count; i++)
        {
            x += tileList[i].Position.x;
            z += tileList[i].Position.z;
        }

        // Divides by four because the list always holds the four tiles of the square, so x and z
        // become their average.
        x *= 0.25f;
        // Height is the first tile's y plus one tile size per block still stacked there, plus one
        // more; with size 1, tile y 0 and two remaining blocks, y = 0 + 2 + 1 = 3.
        y = tileList[0].Position.y + tileList[0].AttachBlockList.Count * TkGridManager.TileStandardSize + TkGridManager.TileStandardSize;
        z *= 0.25f;
        centrePosition = new Vector3(x, y, z);

        return centrePosition;
    }
}
