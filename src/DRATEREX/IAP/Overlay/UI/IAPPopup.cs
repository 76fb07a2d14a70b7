/*
 * Shows one of the store's messages over the screen. ShowMessage picks the text for a
 * PopupMessage, points the close button at hiding the popup, and then activates it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// A message over the store, closed with its button ("IAPPopupClose").
    /// </summary>
    public class IAPPopup : MonoBehaviour, IPopup
    {
        [SerializeField]
        private Text text = null;
        [SerializeField]
        private IAPUIButton closeButton = null;

        public void ShowMessage(PopupMessage message)
        {
            this.text.text = TextOf(message);
            // The handler is assigned on every show, replacing the previous one; closing
            // deactivates only the popup itself.
            this.closeButton.Click = () => this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
        }

        private static string TextOf(PopupMessage message)
        {
            switch (message)
            {
                case PopupMessage.LoadDataNoInternet:
                    return "The store could not be loaded. Please check your internet connection.";
                case PopupMessage.BuyItemNoInternet:
                    return "The purchase could not be made. Please check your internet connection.";
                case PopupMessage.RestoreFailed:
                    return "Your purchases could not be restored.";
                case PopupMessage.SetupFailed:
                    return "The store is not available right now.";
                default:
                    // IAPDisabledOnDevice, and any value not listed above, gets this text.
                    return "In-app purchases are disabled on this device.";
            }
        }
    }
}
