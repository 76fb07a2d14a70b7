/*
 * Serializable types written to disk as JSON. TkMapInfo holds a map ID, and a save holds one entry
 * per grid tile, each listing its blocks with their look, position and decoration. The lists start
 * empty so they can be filled directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Map info
/// </summary>
[Serializable]
public class TkMapInfo
{
    public string ID;

    /// <summary>
    /// A new map info defaults to DefaultMapName, "Map_01".
    /// </summary>
    public TkMapInfo()
    {
        this.ID = TkDataManager.DefaultMapName;
    }

    /// <summary>
    /// Copies only the ID into a new instance.
    /// </summary>
    public TkMapInfo Clone()
    {
        TkMapInfo mapInfo = new TkMapInfo();
        mapInfo.ID = this.ID;

        return mapInfo;
    }
}

/// <summary>
/// Data structure saved on disk
/// </summary>
[Serializable]
public class TkSaveData
{
    public List<GridTileData> gridTileDatas = new List<GridTileData>();

    public TkMapInfo mapInfo;
}

[Serializable]
public class GridTileData
{
    public TkTileIndex indexOnGrid;
    public UnityEngine.Vector3 tilePosition;

    public List<GridBlockData> blocksInTile = new List<GridBlockData>();
}

[Serializable]
public class GridBlockData
{
    public TkBlockType blockType;
    public TkBlockShape blockShape;
    public TkBlockMaterial blockMaterial;
    public Color blockColor;
    public UnityEngine.Vector3 blockPosition;

    public BlockDecorationData decorationData;
}

[Serializable]
public class BlockDecorationData
{
    public NeighbourDirectionEnum decorationDirection;
    public TkDecorationTypeEnum decorationType;
}
