using UnityEngine;
using System;

namespace ZenvoRix {

	/// <summary>
	/// Quick static class to create a unique id for an instance.
	/// </summary>
	public static class GUIDGenerator
	{
		private static readonly System.Random sharedRandom = new System.Random();

		public static string GetUniqueID ()
		{
			// Reference point for the first part of the id, which is the whole seconds elapsed
			// since this moment.
			var date90 = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
			var now = DateTime.UtcNow;
			double span = (now-date90).TotalSeconds;
			
		    // The id is three hex parts: those seconds, the rounded game time, then a random
		    // number, e.g. "65A1B2C3-1E-3F2A9B1".
		    string UUID = string.Format("{0:X}", Convert.ToInt32(span));
		    UUID += "-" + string.Format("{0:X}", Convert.ToInt32(Time.time));
		    UUID += "-" + string.Format("{0:X}", sharedRandom.Next(int.MaxValue));

		    return (UUID);
		}
	}
}
