/*
 * Tints and relayers every mesh renderer found under a normal block helper and a destructible
 * block helper. Renderers are gathered once, in the constructor, so meshes added under either
 * helper later are not affected. A null helper just leaves its list empty. SetBlockColour records
 * the colour and pushes it to both lists through a property block, and ResetAllMeshesLayer moves
 * each renderer's game object to a layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class TkBlockRenderHelper
{
	// --------------
	public Color CurrentColor { get { return currentColor; } }
	// ---------------------------------------------------------
	private TkNormalBlockHelper normalBlockHelper;
	private TkDestructibleBlockHelper destructibleBlockHelper;

	private List<MeshFilter>   normalMeshFilterList;
	private List<MeshFilter>   destructibleMeshFilterList;
	private List<MeshRenderer> normalMeshRendererList;
	private List<MeshRenderer> destructibleMeshRendererList;
	private Color              currentColor = Color.black;
	private List<Color>        colorList    = new List<Color>();
	// ---------------------------------------
	private float alphaValue;
	private float minAlpha;
	private float maxAlpha;
	private bool bYoYoUp;
	private bool bEnableHighlight;
	// ---------------------------------------

	public TkBlockRenderHelper(TkNormalBlockHelper normalBlockHelper, TkDestructibleBlockHelper destructibleBlockHelper)
	{
		this.normalBlockHelper 	   = normalBlockHelper;
		this.destructibleBlockHelper = destructibleBlockHelper;
		minAlpha = 0;
		maxAlpha = 0.9f;
		// Both renderer lists must exist before any public method runs, since the colour and layer
		// loops read them without null checks.
		SetupMesh();
		SetMeshRenderers();
	}

	private void SetupMesh()
	{
		normalMeshFilterList 	 = new List<MeshFilter>();
		destructibleMeshFilterList = new List<MeshFilter>();
		if (normalBlockHelper != null)
		{
			normalMeshFilterList.AddRange(normalBlockHelper.GetComponentsInChildren<MeshFilter>());
		}
		
		if (destructibleBlockHelper != null)
		{
			destructibleMeshFilterList.AddRange(destructibleBlockHelper.GetComponentsInChildren<MeshFilter>());
		}
		
	}
	
	private void SetMeshRenderers()
	{
		normalMeshRendererList      = new List<MeshRenderer>();
		destructibleMeshRendererList = new List<MeshRenderer>();
		if (normalBlockHelper != null)
		{
			normalMeshRendererList.AddRange(normalBlockHelper.GetComponentsInChildren<MeshRenderer>());
		}
		
		if (destructibleBlockHelper != null)
		{
			destructibleMeshRendererList.AddRange(destructibleBlockHelper.GetComponentsInChildren<MeshRenderer>());
		}
	}

	/// <summary>
	/// currentColor is set before any renderer is tinted, so CurrentColor reports the new colour
	/// even when both lists are empty.
	/// </summary>
	public void SetBlockColour(Color color)
	{
		currentColor = color;
		SetNormalBlockColour(color);
		SetDestructibleBlockColour(color);
	}

	public void ResetAllMeshesLayer(LayerMask layerMask)
	{
		SetBlockRendererLayer(normalMeshRendererList, layerMask);
		SetBlockRendererLayer(destructibleMeshRendererList, layerMask);
	}

	// ------------------------------
	private void SetNormalBlockColour(Color color)
	{
		SetBlockRendererColor(normalMeshRendererList, color);
	}

	private void SetDestructibleBlockColour(Color color)
	{
		SetBlockRendererColor(destructibleMeshRendererList, color);
	}

	private void SetBlockRendererColor(List<MeshRenderer> meshRenderers, Color tintColor)
	{
		// One property block is shared by all renderers. It sets the shader's _Tint without
		// changing the shared material, and SetPropertyBlock replaces any block a renderer already
		// had, so other properties set that way are cleared.
		MaterialPropertyBlock mpb = new MaterialPropertyBlock();
		mpb.SetColor("_Tint", tintColor);
		for (int i = 0; i < meshRenderers.Count; i++)
		{
			meshRenderers[i].SetPropertyBlock(mpb);
		}
	}

	private void SetBlockRendererLayer(List<MeshRenderer> meshRenderers, LayerMask layerMask)
	{
		for (int i = 0; i < meshRenderers.Count; i++)
		{
			TKLayer.SetLayer(meshRenderers[i].gameObject, layerMask);
		}
	}
}
