/*
 * Blends a material between a default and a target color by tweening one shader float toward 1 or
 * 0 with DOTween, and raises an event when each blend completes. Initialise takes a snapshot of
 * the material's two colors. OnDestroy then kills any running tween, zeroes the blend float and
 * writes that snapshot back, so color edits made through ChangeTargetColor or
 * SetDefaultColorAsTargetColor don't outlast this component. If Initialise never ran, OnDestroy
 * only zeroes the float.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TkColorChangingMesh : MonoBehaviour
{
	private readonly string targetShaderProperty = "_ColorChangeMod";

	private readonly string targetShaderTargetColorProperty = "_TargetColor";

	private readonly string targetShaderDefaultColorProperty = "_DefaultColor";

	[SerializeField]
	private float changeColorDuration = 0.7f;

	[SerializeField]
	private Material targetMaterial;

	private DG.Tweening.Tween changeColorTween;

	private Color originalDefaultColor;

	private Color originalTargetColor;

	private bool initialised;

	public Action OnChangedToTargetColor;

	public Action OnChangedToDefaultColor;

	public void Initialise()
	{
		originalDefaultColor = targetMaterial.GetColor(targetShaderDefaultColorProperty);
		originalTargetColor = targetMaterial.GetColor(targetShaderTargetColorProperty);
		initialised = true;
	}

	private void OnDestroy()
	{
		TkUtils.KillTween(changeColorTween, false);
		ResetColorAdjustmentValue();
		if (initialised)
		{
			targetMaterial.SetColor(targetShaderDefaultColorProperty, originalDefaultColor);
			targetMaterial.SetColor(targetShaderTargetColorProperty, originalTargetColor);
		}
	}

	public void ChangeToTargetColor()
	{
		TkUtils.KillTween(changeColorTween, false);
		// Killing the old tween first leaves one tween driving the float. The new tween starts
		// from the float's current value, so reversing halfway through a blend still takes the
		// full changeColorDuration (0.7 s by default).
		changeColorTween = targetMaterial.DOFloat(1f, targetShaderProperty, changeColorDuration).OnComplete(SendTargetColorEvent);
	}

	public void ChangeToDefaultColor()
	{
		TkUtils.KillTween(changeColorTween, false);
		changeColorTween = targetMaterial.DOFloat(0f, targetShaderProperty, changeColorDuration).OnComplete(SendDefaultColorEvent);
	}

	private void SendTargetColorEvent()
	{
		if (OnChangedToTargetColor != null)
		{
			OnChangedToTargetColor();
		}
	}

	private void SendDefaultColorEvent()
	{
		if (OnChangedToDefaultColor != null)
		{
			OnChangedToDefaultColor();
		}
	}

	public Color TargetColor()
	{
		return targetMaterial.GetColor(targetShaderTargetColorProperty);
	}

	public void ChangeTargetColor(Color targetColor)
	{
		targetMaterial.SetColor(targetShaderTargetColorProperty, targetColor);
	}

	public void SetDefaultColorAsTargetColor()
	{
		// Copies the current target color into the default slot, so both ends of the blend show
		// the same color until ChangeTargetColor sets a new target.
		targetMaterial.SetColor(targetShaderDefaultColorProperty, TargetColor());
	}

	public void ResetColorAdjustmentValue()
	{
		// Zeroing the float only moves the blend position; the two colors stay as they are.
		targetMaterial.SetFloat(targetShaderProperty, 0f);
	}
}
