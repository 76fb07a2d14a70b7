using UnityEngine;

namespace DRATEREX.Starter2.Core
{
    /// <summary>
    /// The starter's log: messages go to the engine log marked as the starter's.
    /// </summary>
    public static class DPStarterLogHelper
    {
        private const string Tag = "[DPStarter] ";

        public static void Log(string message)
        {
            Debug.Log(Tag + message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(Tag + message);
        }
    }
}
