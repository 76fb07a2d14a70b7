/*
 * Logs a named event with string key-value parameters.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay
{
	public interface IAnalyticEventLogger
	{
		void LogEvent (string name, Dictionary<string, string> parameters);
	}
}
