/*
 * A serializable integer range kept in a float Vector2 and read back through truncating casts,
 * which draws random whole numbers including both ends.
 */
using System;
using UnityEngine;

[Serializable]
public class IntRange
{
    [SerializeField] private Vector2 intRange     = Vector2.zero;

    public IntRange(int min, int max)
    {
		intRange.x = min;
		intRange.y = max;
		SortValues ();
    }

    public int Min
    {
        get
        {
			return (int)intRange.x;
        }

        set
        {
            intRange.x = value;
        }
    }

    public int Max
    {
        get
        {
			return (int)intRange.y;
		}

        set
        {
            intRange.y = value;
        }
    }

	private void SortValues ()
	{
		if (intRange.x > intRange.y)
		{
			float temp = intRange.y;
			intRange.y = intRange.x;
			intRange.x = temp;
		}
	}

	public int RandomValue
	{
		get
		{
			SortValues ();
			// Unity's integer Random.Range excludes its upper bound, hence Max + 1. With Min 2 and
			// Max 5 this is Range(2, 6), which yields 2, 3, 4 or 5.
			return UnityEngine.Random.Range (Min, Max + 1);
		}
	}
}
