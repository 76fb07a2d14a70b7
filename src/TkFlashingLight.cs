/*
 * Pulses the alpha of a material's _TintColor with DOTween. StartFlashing snaps alpha to the range
 * minimum and then fades between minimum and maximum forever in yoyo. StopFlashing fades to zero
 * once. Initialise records the starting color, which OnDestroy restores with alpha forced to zero
 * after killing the tween.
 */
using DG.Tweening;
using UnityEngine;

public class TkFlashingLight : MonoBehaviour
{
	private readonly string colorProperty = "_TintColor";

	[SerializeField]
	private Material flashingLightMaterial;

	private Color defaultColor;

	[SerializeField]
	private float flashingLightSpeed = 0.25f;

	[SerializeField]
	private FloatRange flashingAlphaRange = new FloatRange(0.4f, 1f);

	private Tween blinkingLightTween;

	public void Initialise()
	{
		defaultColor = flashingLightMaterial.GetColor(colorProperty);
	}

	private void OnDestroy()
	{
		TkUtils.KillTween(blinkingLightTween, false);
		ResetBlinkingLight();
	}

	public void StopFlashing()
	{
		TkUtils.KillTween(blinkingLightTween, false);
		blinkingLightTween = flashingLightMaterial.DOFade(0f, colorProperty, flashingLightSpeed);
	}

	public void StartFlashing()
	{
		TkUtils.KillTween(blinkingLightTween, false);
		// Setting alpha to Min first makes the yoyo loop run between Min and Max, for example 0.4
		// up to 1 and back, taking 0.25 s each way.
		ResetLightAlphaColor(flashingAlphaRange.Min);
		blinkingLightTween = flashingLightMaterial.DOFade(flashingAlphaRange.Max, colorProperty, flashingLightSpeed).SetLoops(-1, LoopType.Yoyo);
	}

	public void ChangeLightColor(Color newColor)
	{
		flashingLightMaterial.SetColor(colorProperty, newColor);
	}

	private void ResetBlinkingLight()
	{
		flashingLightMaterial.SetColor(colorProperty, defaultColor);
		ResetLightAlphaColor(0f);
	}

	private void ResetLightAlphaColor(float targetAlpha)
	{
		Color color = flashingLightMaterial.GetColor(colorProperty);
		color.a = targetAlpha;
		flashingLightMaterial.SetColor(colorProperty, color);
	}
}
