using DPParentsLock;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// What the store asks of the screen.
    /// </summary>
    public class IAPScreenInfo : MonoBehaviour, IScreenInfo
    {
        /// <summary>
        /// True while the parents lock covers the screen.
        /// </summary>
        public bool IsScreenCovered()
        {
            return DPParentsLockManager.IsShowing;
        }

        public bool IsLandscape()
        {
            return Screen.width >= Screen.height;
        }
    }
}
