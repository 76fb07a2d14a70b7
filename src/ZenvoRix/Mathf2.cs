using UnityEngine;
using System.Collections.Generic;

namespace ZenvoRix
{
	/// <summary>
	/// Some extension to the Mathf library
	/// </summary>
	
	
	public class Mathf2
	{
		
		public Mathf2 () {
			
		}
		
		
		/// <summary>
		/// Gets a more evenly spread out random integer, in the case tha the 
		/// Random.Range gets stuck. Currently returns values allover, that aren't the most evenly spread
		/// </summary>
		/// <returns>
		/// A random int between the min and max
		/// </returns>
		public static int BetterRandomInt ( int min, int max ) {
			// Scales a float in [0,1000) by the range width and rounds it, so results cover
			// min..max inclusive. For example, min 2 and max 5 gives 2 to 5, with each end about
			// half as likely as the middle values.
			int diff = max - min;
			float x_val = Random.Range(0.0f, 1000.0f); //max in Random.Range is exclusive.
		    float val = (x_val * diff) / 1000.0f;
		     
		    return (min + (Mathf.RoundToInt(val)));
		}
		
		
		/// <summary>
		/// Checks if val is between a and b
		/// </summary>
		/// <returns><c>true</c>, if val lies between a and b inclusive, <c>false</c> otherwise.</returns>
		/// <param name="val">Value.</param>
		/// <param name="a">The lower bound.</param>
		/// <param name="b">The upper bound.</param>
		public static bool Between ( float val, float a, float b ) {
			// Both ends count as inside, and if a is greater than b nothing matches.
			return ( val >= a && val <= b );
		}
		
		
		/// <summary>
		/// Creates a list of numbers
		/// </summary>
		/// <returns>The number list.</returns>
		/// <param name="amount">Amount of the list.</param>
		public static List<int> createNumberList ( int amount ) {
			// Returns 0..amount-1, and a zero or negative amount gives an empty list.
			List<int> numbers = new List<int>();
			for ( int i = 0; i < amount; i++ ) {
				numbers.Add ( i );
			}
			return numbers;
		}
		
		
		/// <summary>
		/// Gets a point from a 4 point spline.
		/// </summary>
		/// <returns>The spline point.</returns>
		/// <param name="p0">P0.</param>
		/// <param name="p1">P1.</param>
		/// <param name="p2">P2.</param>
		/// <param name="p3">P3.</param>
		/// <param name="t">T.</param>
		public static Vector2 GetSplinePoint (Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t) {
	        // Catmull-Rom form: the curve runs from p1 at t=0 to p2 at t=1, while p0 and p3 only
	        // shape the tangents at those ends.
	        float t2 = t * t;
	        float t3 = t2 * t;
	        
	        float x = 0.5f * (
	            (2 * p1.x) + ((p2.x - p0.x)*t) + (
	                (2 * p0.x - 5 * p1.x + 4 * p2.x - p3.x) * t2
	            )
	            + (
	                (3 * p1.x - p0.x - 3 * p2.x + p3.x) * t3
	            )
	        );
	        
	        float y = 0.5f * (
	            (2 * p1.y) + ((p2.y - p0.y)*t) + (
	                (2 * p0.y - 5 * p1.y + 4 * p2.y - p3.y) * t2
	            )
	            + (
	                (3 * p1.y - p0.y - 3 * p2.y + p3.y) * t3
	            )
	        );
	        
	        return new Vector2(x, y);
		}
		
		private class Range {
			public Vector2 start;
			public Vector2 end;
			public Range ( Vector2 _start, Vector2 _end ) {
				start = _start;
				end = _end;
			}
			
		}
	}
}
