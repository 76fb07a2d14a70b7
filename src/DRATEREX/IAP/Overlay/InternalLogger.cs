using UnityEngine;

namespace DRATEREX.IAP.Overlay
{
    /// <summary>
    /// The module's log to the engine log, off until toggled on.
    /// </summary>
    public class InternalLogger : ILogger
    {
        public bool Enabled { get; private set; }

        public void Toggle(bool enabled)
        {
            this.Enabled = enabled;
        }

        public void Log(string logMessage)
        {
            if (this.Enabled)
            {
                Debug.Log("[IAP] " + logMessage);
            }
        }
    }
}
