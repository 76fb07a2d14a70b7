using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay
{
    /// <summary>
    /// The module's analytics events (AnalyticEvents), sent through the event logger it was given;
    /// dropped while it has none.
    /// </summary>
    public static class Analytics
    {
        private static IAnalyticEventLogger eventLogger;

        public static void Initialize(IAnalyticEventLogger logger)
        {
            eventLogger = logger;
        }

        public static void LogEvent(string name, Dictionary<string, string> parameters)
        {
            IAP.Logger.Log("Analytics: " + name);
            if (eventLogger != null)
            {
                eventLogger.LogEvent(name, parameters);
            }
        }
    }
}
