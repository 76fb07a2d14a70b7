using UnityEngine;

namespace DRATEREX
{
    /// <summary>
    /// The framework's shared message popup: one at a time, closed from anywhere with Close. The game
    /// opens none itself; a popup placed in a scene registers itself when it wakes.
    /// </summary>
    public class DPGenericMessagePopUp : MonoBehaviour
    {
        private static DPGenericMessagePopUp current;

        /// <summary>
        /// Hides the popup on screen, if there is one.
        /// </summary>
        public static void Close()
        {
            if (current != null)
            {
                current.gameObject.SetActive(false);
            }
        }

        private void Awake()
        {
            current = this;
        }

        private void OnDestroy()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
