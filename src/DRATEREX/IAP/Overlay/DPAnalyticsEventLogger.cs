using System.Collections.Generic;
using DRATEREX.Base;

namespace DRATEREX.IAP.Overlay
{
    /// <summary>
    /// Sends the module's analytics events through the framework's analytics.
    /// </summary>
    public class DPAnalyticsEventLogger : IAnalyticEventLogger
    {
        public void LogEvent(string name, Dictionary<string, string> parameters)
        {
            DPAnalytics.LogEventFlurry(name, parameters);
        }
    }
}
