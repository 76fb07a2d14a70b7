/*
 * Serves as the title screen's entry button. A click goes to the controller set by SetController
 * as ButtonClicked with the shop button, unless interaction is disabled. Show and Hide toggle the
 * whole object, while the exclamation point is toggled on its own and is hidden by Initialize.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// The store's button on the title screen ("IAPStarterButton"), with an exclamation point to draw the
    /// eye.
    /// </summary>
    public class IAPStarterUI : MonoBehaviour, IStarterUI
    {
        [SerializeField]
        private IAPUIButton shopButton = null;
        [SerializeField]
        private GameObject exclamationPoint = null;

        /// <summary>
        /// This starts true, so clicks pass until DisableInteraction is called.
        /// </summary>
        private bool interactable = true;

        public IUIButton ShopButton
        {
            get { return this.shopButton; }
        }

        public void Initialize()
        {
            this.HideExclamationPoint();
        }

        public void SetController(IUIController controller)
        {
            // The controller is captured here; before SetController the button has no handler from
            // this class.
            this.shopButton.Click = () =>
            {
                if (this.interactable)
                {
                    // The button passes itself, so the controller can match it against ShopButton.
                    controller.ButtonClicked(this.shopButton);
                }
            };
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void EnableInteraction()
        {
            this.interactable = true;
        }

        public void DisableInteraction()
        {
            this.interactable = false;
        }

        public void DisplayExclamationPoint()
        {
            this.exclamationPoint.SetActive(true);
        }

        public void HideExclamationPoint()
        {
            this.exclamationPoint.SetActive(false);
        }
    }
}
