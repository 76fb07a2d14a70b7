/*
 * Drives a material float property as a highlight. While UpdateHighlight is called with true, the
 * value bounces between 0 and 1. Once it is called with false, the value fades to 0 and then stops
 * being written. It must be called every frame, because each step moves the value by factor times
 * the frame's delta time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TkBlendHelper
{
	private Material material;
	private string propertyName;

	private float blendValue;
	private float factor = 1.5f;
	private bool bYoYoUp;
	private bool bEnableHighlight;

	public TkBlendHelper(Material material, string propertyName)
	{
		this.material = material;
		this.propertyName = propertyName;
	}

	public void UpdateHighlight(bool bChosen)
	{
		if (bChosen){bEnableHighlight = true;}
		if (!bEnableHighlight){return;}

		if (bChosen)
		{
			YoYoHighlight();
		}
		else
		{
			RevertToDefault();
		}
	}

	private void YoYoHighlight()
	{
		if (bYoYoUp)
		{
			// At 1.5 per second, a full sweep from 0 to 1 takes about 0.67 seconds.
			blendValue += factor * Time.deltaTime;
			if (blendValue >= 1)
			{
				bYoYoUp = false;
			}
		}
		else
		{
			blendValue -= factor * Time.deltaTime;
			if (blendValue <= 0)
			{
				bYoYoUp = true;
			}
		}
		blendValue = Mathf.Clamp01(blendValue);
		
		material.SetFloat(propertyName, blendValue);
	}

	private void RevertToDefault()
	{
		if (blendValue > 0)
		{
			blendValue -= factor * Time.deltaTime;	
		}
		if (blendValue <= 0)
		{
			bEnableHighlight = false;
		}
		blendValue = 	Mathf.Clamp01(blendValue);
		material.SetFloat(propertyName, blendValue);
	}
}
