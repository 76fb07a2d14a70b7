using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// Stop watch class.
	/// </summary>
	/// 
	/// This class handles the stop watch aspect of timing. It is basically there for 
	/// convienence. It gets the realtime since start up and keeps track of it, you can just
	/// call it's get time method to return the current amount of time since it was started.
	
	public class StopWatch
	{
		private float lastTime;
		
		public StopWatch () {
			Reset();
		}
		
		public void Reset () {
			// Unscaled real time, so readings keep growing while timeScale is zero.
			lastTime = Time.realtimeSinceStartup;
		}
		
		public float GetTime () {
			// Seconds since construction or since the last Reset.
			return Time.realtimeSinceStartup - lastTime;
		}
	}
}
