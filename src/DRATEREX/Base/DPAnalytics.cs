// Stand-in for the maker's analytics service (events sent to Flurry): each event is logged with its
// parameters instead of being sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// Records analytics events; the event names are in CPAnalyticsEvents.
    /// </summary>
    public static class DPAnalytics
    {
        public static void LogEventFlurry(string eventName)
        {
            LogEventFlurry(eventName, null);
        }

        public static void LogEventFlurry(string eventName, Dictionary<string, string> parameters)
        {
            string text = parameters == null ? string.Empty : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics event: " + eventName + text);
        }
    }
}
