using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// The framework's log: each message goes to the engine log with its tag in front.
    /// </summary>
    public static class DPLogger
    {
        public static void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }
    }
}
