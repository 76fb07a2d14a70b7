/*
 * Adapts IAPBase to IIAPBaseConnector. It turns backend items into an IAPItemDatabase, runs the
 * base setup and exposes the outcome as a promise, and relays purchase and restore events from
 * IAPBase as its own events, reducing a purchase success to the item ID. Calls made during a setup
 * or after a successful one get the same promise back; after a failure, the next call starts a new
 * attempt. The constructor subscribes to the purchase and restore events for the object's whole
 * lifetime.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay
{
    public class IAPBaseConnector : IIAPBaseConnector
    {
        private readonly IAPBase _iapBase;

        /// <summary>
        /// True from Setup until one of the two setup handlers runs.
        /// </summary>
        private bool _isBeingSetup;

        /// <summary>
        /// Replaced at the start of each new setup attempt.
        /// </summary>
        private Promise<List<BaseItemData>> _setupIAPBaseConnectorPromise;

        public IAPBaseConnector()
        {
            _iapBase = new IAPBase();
            ListenToIAPBaseEvents();
        }

        public event Action OnRestoreFailed;
        public event Action<string> OnPurchaseSucceed;
        public event Action<IAPBasePurchaseError> OnPurchaseFailed;

        public void SetABTestingID(ABTesting abTesting)
        {
        }

        public bool IsSetup { get; private set; }

        private void ListenToIAPBaseEvents()
        {
            _iapBase.OnRestoreFailed += IAPBase_OnRestoreFailed;
            _iapBase.OnPurchaseSucceed += IAPBase_OnPurchaseSucceed;
            _iapBase.OnPurchaseFailed += IAPBase_OnPurchaseFailed;
        }

        public List<BaseItemData> GetMostUpdatedData()
        {
            return _iapBase.GetMostUpdatedData();
        }

        public Promise<List<BaseItemData>> Setup(IAPBackendData iapData)
        {
            // During a setup this hands back the pending promise; after success, it hands back the
            // already resolved one.
            if (IsSetup || _isBeingSetup)
            {
                return _setupIAPBaseConnectorPromise;
            }

            _setupIAPBaseConnectorPromise = new Promise<List<BaseItemData>>();

            var platform = GetPlatform();
            var iapBaseDatas = ConvertBackendDataToBaseData(iapData);
            var itemDatabase = GetItemDatabase(iapBaseDatas);

            // The handlers are subscribed before _iapBase.Setup is called so its result events are
            // received.
            _iapBase.OnSetupWasSuccessful += HandleOnSetupWasSuccessful;
            _iapBase.OnSetupWasUnsuccessful += HandleOnSetupWasUnsuccessful;
            _iapBase.Setup(platform, itemDatabase);


            _isBeingSetup = true;
            return _setupIAPBaseConnectorPromise;
        }

        private void HandleOnSetupWasSuccessful(List<BaseItemData> boughtItems)
        {
            // Both handlers unsubscribe so a later attempt does not attach duplicates.
            _iapBase.OnSetupWasSuccessful -= HandleOnSetupWasSuccessful;
            _iapBase.OnSetupWasUnsuccessful -= HandleOnSetupWasUnsuccessful;
            // From now on, Setup returns this resolved promise instead of starting again.
            IsSetup = true;
            _isBeingSetup = false;
            _setupIAPBaseConnectorPromise.Resolve(boughtItems);
        }

        private void HandleOnSetupWasUnsuccessful(InitializeIAPBaseError initializeError)
        {
            _iapBase.OnSetupWasSuccessful -= HandleOnSetupWasSuccessful;
            _iapBase.OnSetupWasUnsuccessful -= HandleOnSetupWasUnsuccessful;
            // IsSetup stays false, so the next Setup call creates a new promise and tries again.
            _isBeingSetup = false;
            _setupIAPBaseConnectorPromise.Reject(new SetupFailedException(initializeError));
        }

        private static IPlatform GetPlatform()
        {
            return DRATEREX.Deploy.Runtime.BuildChecker.GetPlatform();
        }

        private static BaseItemData[] ConvertBackendDataToBaseData(IAPBackendData backendData)
        {
            var backendItems = backendData.BackendItemDatas;
            var baseDatas = new BaseItemData[backendItems.Length];
            for (var i = 0; i < backendItems.Length; i++)
            {
                var backendItem = backendItems[i];
                // Each backend item becomes a BaseItemData built from its ID (passed twice), an
                // empty string and its ItemType as an int.
                var baseData = new BaseItemData(backendItem.ID, string.Empty, (int) backendItem.ItemType,
                    backendItem.ID);
                baseDatas[i] = baseData;
            }

            return baseDatas;
        }

        private static IAPItemDatabase GetItemDatabase(BaseItemData[] iapItemDatas)
        {
            var database = new IAPItemDatabase();
            for (var i = 0; i < iapItemDatas.Length; i++)
            {
                database.AddItem(iapItemDatas[i]);
            }

            return database;
        }

        public RequestPurchaseResult PurchaseItem(string itemID)
        {
            return _iapBase.Purchase(itemID);
        }

        private void IAPBase_OnPurchaseSucceed(BaseItemData iapItemData)
        {
            // The null check skips the call when nobody has subscribed.
            if (OnPurchaseSucceed != null)
                OnPurchaseSucceed(iapItemData.ID);
        }

        private void IAPBase_OnPurchaseFailed(IAPBasePurchaseError purchaseError)
        {
            if (OnPurchaseFailed != null)
                OnPurchaseFailed(purchaseError);
        }

        public void Restore()
        {
            _iapBase.Restore();
        }

        private void IAPBase_OnRestoreFailed()
        {
            if (OnRestoreFailed != null)
                OnRestoreFailed();
        }

        public bool HasPurchasedItem(string itemID)
        {
            return _iapBase.IsPurchased(itemID);
        }
    }
}
