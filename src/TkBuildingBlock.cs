using System;
using UnityEngine;

/// <summary>
/// Block pref along with its material and shape info for BuildingBlockManager.
/// </summary>
[Serializable]
public class BlockShapesInfo
{
    /// <summary>
    /// Block shape
    /// </summary>
    public TkBlockShape blockShape;

    /// <summary>
    /// Block object
    /// </summary>
    public GameObject blockPrefab;
}

/// <summary>
/// Block info from block type, like block material.
/// </summary>
[Serializable]
public class BlockInfo
{
    /// <summary>
    /// block material
    /// </summary>
    public TkBlockMaterial blockMaterial;

    /// <summary>
    /// block shape and respective info
    /// </summary>
    public BlockShapesInfo[] BlockShapeInfos;
}

/// <summary>
/// Block configuration of building blocks based on their type.
/// </summary>
[Serializable]
public class BlockConfiguration
{
    /// <summary>
    /// block type
    /// </summary>
    public TkBlockType blockType;

    /// <summary>
    /// block info based on block type
    /// </summary>
    public BlockInfo[] blockInfos;
}
