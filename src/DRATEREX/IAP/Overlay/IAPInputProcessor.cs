/*
 * Connects the game's calls, the loading flow's reports and the views' button presses to the store
 * base. Backend data from the flow is kept in backendData, and RefreshStore rebuilds an open store
 * from it, each time recycling the pooled items and filling them again. A purchase runs from
 * AskToPurchase through the parents lock to DoOnUnlockingSucceeded, which asks the connector; the
 * connector's succeed or fail events end it, and isPurchasing blocks a second purchase until then.
 * Before DoUILoaded, calls only record what is wanted or are dropped, since most steps need views
 * to be set.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
    /// <summary>
    /// The module's controller: takes the game's calls (IAP), the flow's reports (IFlowClient) and the
    /// views' button presses (IUIController), fills the store with the backend's items and sends every
    /// purchase through the parents lock (IIAPLockListener gets its outcome) to the store base.
    /// </summary>
    public class IAPInputProcessor : IFlowClient, IUIController, IIAPLockListener
    {
        private const string BundleSticker = "Bundle";
        private const string OwnedText = "Owned";

        private readonly IIAPListener listener;
        private readonly IDPBaseProxy moduleProxy;
        private readonly IIAPBaseConnector connector;
        private readonly ISpriteLoader spriteLoader;

        private IAPViews views;
        private IAPBackendData backendData;
        private bool isStarterWanted;
        private bool cannotConnect;
        private bool isPurchasing;
        private string accessPoint;
        private string itemToPurchase;

        public IAPInputProcessor(IIAPListener listener, IDPBaseProxy moduleProxy, IIAPBaseConnector connector, ISpriteLoader spriteLoader)
        {
            this.listener = listener;
            this.moduleProxy = moduleProxy;
            this.connector = connector;
            this.spriteLoader = spriteLoader;
            // The connector's events are subscribed once, here, so purchase results reach this
            // processor even when the store is closed, as with PurchaseItemOutsideOfUI.
            this.connector.OnPurchaseSucceed += this.Connector_OnPurchaseSucceed;
            this.connector.OnPurchaseFailed += this.Connector_OnPurchaseFailed;
            this.connector.OnRestoreFailed += this.Connector_OnRestoreFailed;
        }

        public IDPBaseProxy DPBaseProxy
        {
            get { return this.moduleProxy; }
        }

        private bool IsStoreOpen
        {
            // This is false until DoUILoaded has set the views, so every step guarded by it does
            // nothing before the UI exists.
            get { return this.views != null && this.views.StoreUI.OnScreen; }
        }

        #region API

        /// <summary>
        /// Shows the store's button; asked before the UI is loaded, it shows once it is.
        /// </summary>
        public void ShowStarterUI()
        {
            // The wish is recorded even without views, so that DoUILoaded can apply it once the UI
            // arrives.
            this.isStarterWanted = true;
            if (this.views != null)
            {
                this.views.StarterUI.Show();
            }
        }

        public void HideStarterUI()
        {
            this.isStarterWanted = false;
            if (this.views != null)
            {
                this.views.StarterUI.Hide();
            }
        }

        /// <summary>
        /// Opens the store featuring the access point's items, unless it is open, not loaded yet, or
        /// another framework screen shows.
        /// </summary>
        public void ShowStoreUI(string accessPoint, bool fromStarterUI)
        {
            // The store is also refused while another framework screen is busy or the parents lock
            // covers the screen, so it never opens over them.
            if (this.views == null || this.IsStoreOpen || this.moduleProxy.IsScreenBusy() || this.views.ScreenInfo.IsScreenCovered())
            {
                IAP.Logger.Log("Store not opened at " + accessPoint);
                return;
            }

            IAP.Logger.Log("Open store at " + accessPoint);
            // This must be set before RefreshStore, which picks the featured items by this access
            // point.
            this.accessPoint = accessPoint;
            this.views.StoreUI.Show();
            this.views.StoreUI.EnableInteraction();
            this.RefreshStore();
            this.moduleProxy.SetModuleOnScreen(true);
            Analytics.LogEvent(AnalyticEvents.Enter, new Dictionary<string, string>
            {
                { "AccessPoint", accessPoint },
                { "FromStarterUI", fromStarterUI.ToString() }
            });
            this.listener.DoToggleStoreUI(true);
        }

        public void HideStoreUI()
        {
            if (!this.IsStoreOpen)
            {
                return;
            }

            IAP.Logger.Log("Close store");
            // The lock is closed without an answer and itemToPurchase is cleared, so a lock
            // outcome arriving after the store closed finds no item and buys nothing.
            this.views.Locker.ForceClose();
            this.itemToPurchase = null;
            // Items are recycled before hiding, so their sprites and textures are destroyed rather
            // than kept while the store is away.
            this.RecycleItems();
            this.views.StoreUI.Hide();
            this.moduleProxy.SetModuleOnScreen(false);
            this.listener.DoToggleStoreUI(false);
        }

        /// <summary>
        /// Buys the item without the store showing; the parents lock asks first.
        /// </summary>
        public void PurchaseItemOutsideOfUI(string itemID)
        {
            // This still needs the views to be loaded, because the parents lock comes from them;
            // before that the request is dropped.
            this.AskToPurchase(itemID);
        }

        /// <summary>
        /// Whether the app store reports the item owned.
        /// </summary>
        public bool HasPurchasedItem(string itemID)
        {
            return this.connector.HasPurchasedItem(itemID);
        }

        #endregion

        #region IFlowClient

        public void DoUILoaded(IAPViews views, IPlatform platform)
        {
            IAP.Logger.Log("Store UI loaded");
            this.views = views;
            views.StarterUI.Initialize();
            views.StarterUI.SetController(this);
            views.StoreUI.Initialize();
            views.StoreUI.SetController(this);
            // The store always starts hidden; only ShowStoreUI opens it.
            views.StoreUI.Hide();
            if (this.isStarterWanted)
            {
                views.StarterUI.Show();
            }
            else
            {
                views.StarterUI.Hide();
            }
        }

        public void DoModuleInitialized(ABTesting currentABTesting = ABTesting.None)
        {
            IAP.Logger.Log("Module initialized");
            // The AB testing value goes to both the connector and the module proxy before the
            // proxy reports initialization.
            this.connector.SetABTestingID(currentABTesting);
            this.moduleProxy.SetABTesting(currentABTesting);
            this.moduleProxy.DoModuleInitialized();
        }

        public void DoCachedBackendDataLoaded(IAPBackendData data)
        {
            // Cached, downloaded and setup data all replace backendData the same way, so whichever
            // arrives last is what the store shows.
            this.SetBackendData(data);
        }

        public void DoCannotConnectBackendServer()
        {
            // The flag is kept so that a later RefreshStore with no data shows the no-internet
            // indicator instead of a loading animation that would never end.
            this.cannotConnect = true;
            // If data is already shown, the store stays as it is.
            if (this.IsStoreOpen && this.backendData == null)
            {
                this.views.StoreUI.HideLoadingAnimation();
                this.views.StoreUI.ShowNoInternetIndicator();
            }
        }

        public void DoBackendDataDownloaded(IAPBackendData data)
        {
            this.SetBackendData(data);
        }

        public void DoIAPBaseSetupSucceeded(IAPBackendData data)
        {
            this.SetBackendData(data);
            // Only this path tells the game that setup is done; cached or downloaded data alone do
            // not.
            this.listener.DoSetupCompleted();
        }

        public void DoIAPBaseSetupFailed(InitializeIAPBaseError error)
        {
            IAP.Logger.Log("Store base setup failed: " + error);
        }

        #endregion

        #region IUIController

        public void ButtonClicked(IUIButton button)
        {
            if (this.views == null)
            {
                return;
            }

            // Buttons are told apart by identity: first the starter's shop button, then the
            // store's close and restore buttons, then any item's buy or video button.
            if (button == this.views.StarterUI.ShopButton)
            {
                this.ShowStoreUI(IAP.SplashscreenAccessPoint, true);
            }
            else if (button == this.views.StoreUI.CloseButton)
            {
                this.HideStoreUI();
            }
            else if (button == this.views.StoreUI.RestoreButton)
            {
                this.connector.Restore();
            }
            else
            {
                // ItemWithButton matches only buy and video buttons, so a found item whose buy
                // button was not the one pressed means its video button was pressed.
                IUIItem item = this.ItemWithButton(button);
                if (item != null && button == item.BuyButton)
                {
                    Analytics.LogEvent(item.ItemSize == ItemSize.Large ? AnalyticEvents.BigBuyTap : AnalyticEvents.SmallBuyTap,
                        new Dictionary<string, string> { { "ItemID", item.ID }, { "AccessPoint", this.accessPoint } });
                    this.AskToPurchase(item.ID);
                }
                else if (item != null)
                {
                    Analytics.LogEvent(item.ItemSize == ItemSize.Large ? AnalyticEvents.BigVideoTap : AnalyticEvents.SmallVideoTap,
                        new Dictionary<string, string> { { "ItemID", item.ID }, { "AccessPoint", this.accessPoint } });
                    // The video address comes from the backend entry with the item's ID, not from
                    // the view.
                    this.views.StoreUI.PlayVideo(Array.Find(this.backendData.BackendItemDatas, data => data.ID == item.ID).VideoURL);
                }
            }
        }

        #endregion

        #region purchase

        /// <summary>
        /// The parents lock comes first; DoOnUnlockingSucceeded or DoOnUnlockingFailed follows.
        /// </summary>
        private void AskToPurchase(string itemID)
        {
            // Without views there is no lock to show, and while a purchase is running a second
            // request is ignored.
            if (this.views == null || this.isPurchasing)
            {
                return;
            }

            IAP.Logger.Log("Purchase of " + itemID + " asked; parents lock shown");
            // The ID is held across the lock's callback. DoOnUnlockingSucceeded reads it, and
            // clearing it elsewhere cancels the purchase.
            this.itemToPurchase = itemID;
            this.views.Locker.OpenUnlockable(isOpened =>
            {
                if (isOpened)
                {
                    this.DoOnUnlockingSucceeded();
                }
                else
                {
                    this.DoOnUnlockingFailed();
                }
            });
        }

        public void DoOnUnlockingFailed()
        {
            IAP.Logger.Log("Parents lock not passed; no purchase of " + this.itemToPurchase);
            this.itemToPurchase = null;
        }

        /// <summary>
        /// The adult passed the lock: the store base is asked to sell the item.
        /// </summary>
        public void DoOnUnlockingSucceeded()
        {
            // The ID is taken and cleared first, so one unlock buys at most once and any repeat
            // finds null.
            string itemID = this.itemToPurchase;
            this.itemToPurchase = null;
            if (itemID == null)
            {
                return;
            }

            Analytics.LogEvent(AnalyticEvents.PurchaseScreenShown, new Dictionary<string, string> { { "ItemID", itemID } });
            // isPurchasing stays true, and interaction stays off, until EndPurchase runs, either
            // at once on a refused request or later from a connector event.
            this.isPurchasing = true;
            this.views.StoreUI.ShowLoadingAnimation();
            this.views.StoreUI.DisableInteraction();
            RequestPurchaseResult result = this.connector.PurchaseItem(itemID);
            IAP.Logger.Log("Purchase of " + itemID + " requested: " + result);
            // Any result but WillProceedPurchase means the purchase ends here; of these, only
            // UnavailableOnStore shows a popup, and only while the store is open.
            if (result != RequestPurchaseResult.WillProceedPurchase)
            {
                this.EndPurchase();
                if (result == RequestPurchaseResult.UnavailableOnStore && this.IsStoreOpen)
                {
                    this.views.StoreUI.ShowMessagePopup(PopupMessage.BuyItemNoInternet);
                }
            }
        }

        private void EndPurchase()
        {
            // This clears the purchase flag and, when views exist, hides the loading animation and
            // gives the store back its interaction.
            this.isPurchasing = false;
            if (this.views != null)
            {
                this.views.StoreUI.HideLoadingAnimation();
                this.views.StoreUI.EnableInteraction();
            }
        }

        private void Connector_OnPurchaseSucceed(string itemID)
        {
            IAP.Logger.Log("Purchase succeeded: " + itemID);
            Analytics.LogEvent(AnalyticEvents.PurchaseResult, new Dictionary<string, string> { { "ItemID", itemID }, { "Result", "Succeeded" } });
            this.EndPurchase();
            if (this.backendData != null)
            {
                // backendData is synchronized with the connector's latest data before the refresh,
                // so the bought item can show as owned.
                DataSynchronizer.SynchronizeData(this.connector.GetMostUpdatedData(), this.backendData);
            }

            this.RefreshStore();
            this.listener.DoItemBought(itemID);
        }

        private void Connector_OnPurchaseFailed(IAPBasePurchaseError error)
        {
            IAP.Logger.Log("Purchase failed: " + error);
            Analytics.LogEvent(AnalyticEvents.PurchaseResult, new Dictionary<string, string> { { "Result", error.ToString() } });
            this.EndPurchase();
            // The purchase is ended even with the store closed, but popups are shown only while it
            // is open.
            if (!this.IsStoreOpen)
            {
                return;
            }

            // Only these two errors have a popup; any other failure ends without a message.
            if (error == IAPBasePurchaseError.IAPUnavailable)
            {
                this.views.StoreUI.ShowMessagePopup(PopupMessage.IAPDisabledOnDevice);
            }
            else if (error == IAPBasePurchaseError.ItemUnavailable)
            {
                this.views.StoreUI.ShowMessagePopup(PopupMessage.BuyItemNoInternet);
            }
        }

        private void Connector_OnRestoreFailed()
        {
            if (this.IsStoreOpen)
            {
                this.views.StoreUI.ShowMessagePopup(PopupMessage.RestoreFailed);
            }
        }

        #endregion

        #region store items

        private void SetBackendData(IAPBackendData data)
        {
            // The refresh redraws only an open store; otherwise the data waits for the next
            // ShowStoreUI.
            this.backendData = data;
            this.RefreshStore();
        }

        /// <summary>
        /// Fills an open store: the items featured at its access point in the large row, the others in the
        /// small row; owned items greyed out, items with a video showing its button.
        /// </summary>
        private void RefreshStore()
        {
            if (!this.IsStoreOpen)
            {
                return;
            }

            IStoreUI store = this.views.StoreUI;
            // Items are recycled first, so every refresh starts from empty rows.
            this.RecycleItems();
            if (this.backendData == null)
            {
                if (this.cannotConnect)
                {
                    store.ShowNoInternetIndicator();
                }
                else
                {
                    store.ShowLoadingAnimation();
                }

                return;
            }

            store.HideNoInternetIndicator();
            // A refresh during a purchase, such as from newly arrived backend data, keeps the
            // loading animation that the purchase showed.
            if (!this.isPurchasing)
            {
                store.HideLoadingAnimation();
            }

            foreach (BackendItemData data in this.backendData.BackendItemDatas)
            {
                // An item with a config whose ID is this access point is featured in the large row
                // and pictured by that config; otherwise it goes to the small row, pictured by its
                // first config, or by none if it has no configs. With configs A and B at access
                // point B, the item is large with B's picture; at access point C it is small with
                // A's picture.
                AccessPointConfig featured = Array.Find(data.AccessPointConfigs, config => config.ID == this.accessPoint);
                IUIItem item = (featured != null ? store.UILargeItemsPool : store.UISmallItemsPool).Get();
                this.Fill(item, data, featured ?? (data.AccessPointConfigs.Length > 0 ? data.AccessPointConfigs[0] : null));
            }

            // This runs after all items are filled, so the placement counts are final; it also
            // wires the items' buttons, so their clicks work only after it.
            store.UpdateLayout();
        }

        private void Fill(IUIItem item, BackendItemData data, AccessPointConfig picture)
        {
            item.ID = data.ID;
            item.Title.LabelData = new LabelData { Text = data.Title };
            item.Description.LabelData = new LabelData { Text = data.Description };
            // An owned item shows "Owned" instead of its price, is greyed out, and has its buy
            // button hidden.
            item.BuyButton.ButtonData = new ButtonData { Text = data.IsBought ? OwnedText : data.Price };
            item.GreyedOut = data.IsBought;
            if (data.IsBought)
            {
                item.BuyButton.Hide();
            }

            // The bundle sticker shows only when the item lists at least one included item; null
            // or empty means no sticker.
            if (data.BundleIncludedItems != null && data.BundleIncludedItems.Length > 0)
            {
                item.Sticker.StickerData = new StickerData { Text = BundleSticker };
                item.Sticker.Show();
            }

            if (!string.IsNullOrEmpty(data.VideoURL))
            {
                item.ShowVideoButton();
            }

            item.Show();
            // The picture is loaded last; a null address leaves the item's image empty.
            this.LoadImage(item.Image, picture != null ? picture.ImagePath : null);
        }

        private IUIItem ItemWithButton(IUIButton button)
        {
            foreach (UIItemPool pool in new[] { this.views.StoreUI.UILargeItemsPool, this.views.StoreUI.UISmallItemsPool })
            {
                // An item matches if either its buy button or its video button is the one pressed.
                IUIItem item = pool.Items.Find(x => x.BuyButton == button || x.VideoButton == button);
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }

        private void RecycleItems()
        {
            foreach (UIItemPool pool in new[] { this.views.StoreUI.UILargeItemsPool, this.views.StoreUI.UISmallItemsPool })
            {
                foreach (IUIItem item in pool.Items)
                {
                    // The sprite is unloaded before the fields are cleared. Setting ImageURL to
                    // null makes a load still pending for this image see a different address and
                    // destroy its sprite instead of showing it.
                    this.spriteLoader.Unload(item.Image.ImageContent);
                    item.Image.ImageContent = null;
                    item.Image.ImageURL = null;
                }

                // Only after every image is released are the pool's items returned for reuse.
                pool.RecycleAll();
            }
        }

        /// <summary>
        /// A picture already on the device shows at once; else it is downloaded first.
        /// </summary>
        private void LoadImage(IUIImage image, string url)
        {
            // The address is set before the load starts, and the completion compares against it to
            // find whether the image was recycled or given another address in the meantime.
            image.ImageURL = url;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            image.InformLoadStarted();
            IPromise downloaded;
            // A cached file gets an already resolved promise, so both cases go through the same
            // read-from-disk chain.
            if (this.spriteLoader.IsCached(url))
            {
                Promise done = new Promise();
                done.Resolve();
                downloaded = done;
            }
            else
            {
                downloaded = this.spriteLoader.LoadSpriteFromWeb(url);
            }

            downloaded
                .Then(() => this.spriteLoader.LoadSpriteFromDisk(url)
                    .Then(loaded =>
                    {
                        // The image now wants another picture or none, so this sprite is destroyed
                        // rather than shown.
                        if (image.ImageURL != url)
                        {
                            this.spriteLoader.Unload(loaded.Sprite);
                            return;
                        }

                        image.ImageContent = loaded.Sprite;
                        image.InformLoadEnded();
                    }))
                .Catch(e =>
                {
                    IAP.Logger.Log("Picture " + url + " not loaded: " + e.Message);
                    image.InformLoadEnded();
                });
        }

        #endregion
    }
}
