using UnityEngine;
using System.Collections;

namespace ZenvoRix
{

	public static class CoroutineUtil
	{
		/// <summary>
		/// Waits for real seconds.
		/// </summary>
		/// <returns>The for real seconds.</returns>
		/// <param name="waitTime">Wait time in seconds.</param>
		public static IEnumerator WaitForRealSeconds ( float waitTime )
		{
			// Uses unscaled real time, so the wait still ends while Time.timeScale is zero, such
			// as during a pause.
			float startTime = Time.realtimeSinceStartup;
			float endTime = startTime + waitTime;
			// A zero or negative waitTime finishes without yielding a frame.
			while ( Time.realtimeSinceStartup < endTime )	{
				yield return null;
			}
		}
		
	}
}
