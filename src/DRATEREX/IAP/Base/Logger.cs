using UnityEngine;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// The store base's log, off until toggled on.
    /// </summary>
    public static class Logger
    {
        private static bool enabled;

        public static void Toggle(bool enabled)
        {
            Logger.enabled = enabled;
        }

        public static void Log(string message)
        {
            if (enabled)
            {
                Debug.Log("[IAPBase] " + message);
            }
        }
    }
}
