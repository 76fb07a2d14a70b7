/*
 * A serializable float range stored in a Vector2, with x as the minimum and y as the maximum, that
 * yields random values inside it.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatRange
{
    [SerializeField] private Vector2 floatRange     = Vector2.zero;

    public FloatRange(float min, float max)
	{
		floatRange.x = min;
		floatRange.y = max;
		SortValues ();
	}

    public float Min
	{
		get
		{
			return floatRange.x;
		}

		set
		{
			floatRange.x = value;
		}
	}

    public float Max
    {
		get
		{
			return floatRange.y;
		}

		set
		{
			floatRange.y = value;
		}
	}

	private void SortValues ()
	{
		if (floatRange.x > floatRange.y)
		{
			float temp = floatRange.y;
			floatRange.y = floatRange.x;
			floatRange.x = temp;
		}
	}

	/// <summary>
	/// The setters don't reorder the ends, so this getter sorts them first. With Min set to 5 and
	/// Max to 2, it swaps them to 2..5 and then draws with Unity's float Random.Range, which
	/// includes both ends.
	/// </summary>
	public float RandomValue
	{
		get
		{
			SortValues ();
			return UnityEngine.Random.Range (Min, Max);
		}
	}
}
