using System;
using UnityEngine;

/// <summary>
/// Decoration pref from prefab only.
/// </summary>
[Serializable]
public class DecorationPrefabInfo
{
    /// <summary>
    /// decoration type.
    /// </summary>
    public TkDecorationTypeEnum decorationType;

    /// <summary>
    /// decoration prefab.
    /// </summary>
    public GameObject decorationPrefab;
}

/// <summary>
/// Decoration info from specified block type and material through DecorationConfiguration
/// </summary>
[Serializable]
public class DecorationMaterialInfo
{
    /// <summary>
    /// block material
    /// </summary>
    public TkBlockMaterial blockMaterial;

    /// <summary>
    /// decoration prefab info
    /// </summary>
    public DecorationPrefabInfo[] decorationPrefabInfo;
}

/// <summary>
/// Decoration configuration for block decorations.
/// </summary>
[Serializable]
public class TkDecorationConfiguration
{
    /// <summary>
    /// block type.
    /// </summary>
    public TkBlockType blockType;

    /// <summary>
    /// decorations' info
    /// </summary>
    public DecorationMaterialInfo[] decorationInfos;
}
