/*
 * Holds the store's screen objects and two item pools, one per row, made in Initialize. The
 * controller fills the pools and then calls UpdateLayout, which numbers each row's items and wires
 * their buttons; close and restore are wired in SetController. Every wired click reaches the
 * controller's ButtonClicked with the clicked button, and only while interaction is enabled, so
 * disabling it during a purchase silences all store buttons, close included. The screen, the
 * loading animation, the indicator and the popup are each shown or hidden by the active state of
 * their objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// The store screen: a row of large (featured) items over a row of small ones, the close
    /// ("IAPStoreClose") and restore ("IAPStoreRestore") buttons, a loading animation, a no-internet
    /// indicator and the message popup.
    /// </summary>
    public class IAPStoreUI : MonoBehaviour, IStoreUI
    {
        [SerializeField]
        private Image background = null;
        [SerializeField]
        private IAPUIButton closeButton = null;
        [SerializeField]
        private IAPUIButton restoreButton = null;
        [SerializeField]
        private IAPUIItemInstantiator largeItems = null;
        [SerializeField]
        private IAPUIItemInstantiator smallItems = null;
        [SerializeField]
        private GameObject loadingAnimation = null;
        [SerializeField]
        private GameObject noInternetIndicator = null;
        [SerializeField]
        private IAPPopup popup = null;

        /// <summary>
        /// The pools stay null until Initialize, so the pool properties return null before it.
        /// </summary>
        private UIItemPool largeItemsPool;
        private UIItemPool smallItemsPool;
        private IUIController controller;
        private bool interactable = true;

        public bool OnScreen
        {
            // activeSelf is the object's own flag, so the store counts as on screen even if a
            // parent object is inactive.
            get { return this.gameObject.activeSelf; }
        }

        public IUIButton CloseButton
        {
            get { return this.closeButton; }
        }

        public IUIButton RestoreButton
        {
            get { return this.restoreButton; }
        }

        public UIItemPool UILargeItemsPool
        {
            get { return this.largeItemsPool; }
        }

        public UIItemPool UISmallItemsPool
        {
            get { return this.smallItemsPool; }
        }

        public Color BackgroundColor
        {
            set { this.background.color = value; }
        }

        public void Initialize()
        {
            // Each pool is built over its row's instantiator, so large and small items never mix.
            this.largeItemsPool = new UIItemPool(this.largeItems);
            this.smallItemsPool = new UIItemPool(this.smallItems);
            this.loadingAnimation.SetActive(false);
            this.noInternetIndicator.SetActive(false);
            // All overlays begin hidden, the popup included.
            this.popup.gameObject.SetActive(false);
        }

        public void SetController(IUIController controller)
        {
            this.controller = controller;
            this.Wire(this.closeButton);
            this.Wire(this.restoreButton);
        }

        /// <summary>
        /// Places the items in use in their rows and connects their buttons.
        /// </summary>
        public void UpdateLayout()
        {
            foreach (UIItemPool pool in new[] { this.largeItemsPool, this.smallItemsPool })
            {
                List<IUIItem> items = pool.Items;
                for (int i = 0; i < items.Count; i++)
                {
                    // Each row is counted on its own: a row of three items gets Index 0, 1 and 2,
                    // each with Count 3.
                    items[i].Placement = new Data.ItemPlacement { Index = i, Count = items.Count };
                    // Buttons are wired again on each layout because the pools may hand out other
                    // items; the handler is assigned rather than added.
                    this.Wire(items[i].BuyButton);
                    this.Wire(items[i].VideoButton);
                }
            }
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

        public void ShowNoInternetIndicator()
        {
            this.noInternetIndicator.SetActive(true);
        }

        public void HideNoInternetIndicator()
        {
            this.noInternetIndicator.SetActive(false);
        }

        public void ShowMessagePopup(PopupMessage message)
        {
            this.popup.ShowMessage(message);
        }

        public void ShowLoadingAnimation()
        {
            this.loadingAnimation.SetActive(true);
        }

        public void HideLoadingAnimation()
        {
            this.loadingAnimation.SetActive(false);
        }

        public void HideRestoreButton()
        {
            this.restoreButton.Hide();
        }

        /// <summary>
        /// No video player here: the address opens as a link.
        /// </summary>
        public void PlayVideo(string videoURL)
        {
            // The address is handed to the platform's URL opener.
            Application.OpenURL(videoURL);
        }

        private void Wire(IUIButton button)
        {
            button.Click = () =>
            {
                // Clicks are ignored before SetController has given a controller, and while
                // interaction is off. The captured button is passed back, so the controller can
                // identify which one was pressed.
                if (this.interactable && this.controller != null)
                {
                    this.controller.ButtonClicked(button);
                }
            };
        }
    }
}
