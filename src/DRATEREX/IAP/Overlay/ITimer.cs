using System;

namespace DRATEREX.IAP.Overlay
{
	/// <summary>
	/// WaitSeconds schedules a callback and returns an int id, which Stop takes.
	/// </summary>
	public interface ITimer
	{
		int WaitSeconds (float seconds, Action onTimeOver);
		void Stop (int id);
	}
}
