using System;
using System.Collections.Generic;
using DRATEREX.Deploy.Platforms;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// The store base: sells the items of its database through the app store (an IStore) and keeps what
    /// the store said of them. Ownership comes only from the app store.
    /// </summary>
    public class IAPBase
    {
        private readonly IStore store;
        private IAPItemDatabase database = new IAPItemDatabase();
        private bool isSetup;
        private bool isPurchasing;

        public IAPBase()
        {
            this.store = new UnityStore();
            this.store.OnSetupSucceeded += this.Store_OnSetupSucceeded;
            this.store.OnSetupFailed += this.Store_OnSetupFailed;
            this.store.OnPurchasingSucceeded += this.Store_OnPurchasingSucceeded;
            this.store.OnPurchasingFailed += this.Store_OnPurchasingFailed;
            this.store.OnRestoringSucceeded += this.Store_OnRestoringSucceeded;
            this.store.OnRestoringFailed += this.Store_OnRestoringFailed;
        }

        public event Action OnRestoreFailed;
        public event Action<BaseItemData> OnPurchaseSucceed;
        public event Action<IAPBasePurchaseError> OnPurchaseFailed;

        /// <summary>
        /// Every item with its price and ownership, once the app store has answered.
        /// </summary>
        public event Action<List<BaseItemData>> OnSetupWasSuccessful;
        public event Action<InitializeIAPBaseError> OnSetupWasUnsuccessful;

        /// <summary>
        /// The items as the app store last described them; empty before it has answered, since nothing is
        /// known of them then.
        /// </summary>
        public List<BaseItemData> GetMostUpdatedData()
        {
            return this.isSetup ? this.store.GetProducts() : new List<BaseItemData>();
        }

        /// <summary>
        /// Connects to the app store and asks it about the database's items.
        /// </summary>
        public void Setup(IPlatform platform, IAPItemDatabase itemDatabase)
        {
            Logger.Log("Setup with " + itemDatabase.Items.Count + " items.");
            this.database = itemDatabase;
            this.isSetup = false;
            this.store.Setup(itemDatabase.Items);
        }

        /// <summary>
        /// Asks the app store to sell the item; the outcome comes with OnPurchaseSucceed or
        /// OnPurchaseFailed when the request goes ahead.
        /// </summary>
        public RequestPurchaseResult Purchase(string itemID)
        {
            BaseItemData item = this.database.Find(itemID);
            RequestPurchaseResult result;
            if (this.isPurchasing)
            {
                result = RequestPurchaseResult.AlreadyPurchasing;
            }
            else if (item == null)
            {
                result = RequestPurchaseResult.NotRegisteredInLocalDatable;
            }
            else if (item.IsBought)
            {
                result = RequestPurchaseResult.AlreadyPurchased;
            }
            else if (!this.isSetup || !this.store.CanPurchase(item))
            {
                result = RequestPurchaseResult.UnavailableOnStore;
            }
            else
            {
                result = RequestPurchaseResult.WillProceedPurchase;
            }

            Logger.Log("Purchase " + itemID + ": " + result);
            if (result == RequestPurchaseResult.WillProceedPurchase)
            {
                this.isPurchasing = true;
                this.store.Purchase(item);
            }

            return result;
        }

        /// <summary>
        /// Asks the app store for the account's purchases; each one found comes with OnPurchaseSucceed.
        /// </summary>
        public void Restore()
        {
            if (this.isSetup)
            {
                this.store.RestorePurchases();
            }
            else
            {
                this.Store_OnRestoringFailed(RestoreIAPBaseError.Unknown);
            }
        }

        public bool IsPurchased(string itemID)
        {
            BaseItemData item = this.database.Find(itemID);
            return item != null && item.IsBought;
        }

        #region store answers

        private void Store_OnSetupSucceeded()
        {
            this.isSetup = true;
            Logger.Log("Setup succeeded; owned: " + this.store.GetBoughtProducts().Count);
            if (this.OnSetupWasSuccessful != null)
            {
                this.OnSetupWasSuccessful(this.GetMostUpdatedData());
            }
        }

        private void Store_OnSetupFailed(InitializeIAPBaseError error)
        {
            Logger.Log("Setup failed: " + error);
            if (this.OnSetupWasUnsuccessful != null)
            {
                this.OnSetupWasUnsuccessful(error);
            }
        }

        private void Store_OnPurchasingSucceeded(BaseItemData item)
        {
            this.isPurchasing = false;
            item.IsBought = true;
            Logger.Log("Purchase succeeded: " + item.ID);
            if (this.OnPurchaseSucceed != null)
            {
                this.OnPurchaseSucceed(item);
            }
        }

        private void Store_OnPurchasingFailed(IAPBasePurchaseError error)
        {
            this.isPurchasing = false;
            Logger.Log("Purchase failed: " + error);
            if (this.OnPurchaseFailed != null)
            {
                this.OnPurchaseFailed(error);
            }
        }

        /// <summary>
        /// Items the restore found that were not owned yet are reported as bought.
        /// </summary>
        private void Store_OnRestoringSucceeded(List<BaseItemData> restored)
        {
            Logger.Log("Restore found " + restored.Count + " items.");
            foreach (BaseItemData found in restored)
            {
                BaseItemData item = this.database.Find(found.ID);
                if (item != null && !item.IsBought)
                {
                    item.IsBought = true;
                    if (this.OnPurchaseSucceed != null)
                    {
                        this.OnPurchaseSucceed(item);
                    }
                }
            }
        }

        private void Store_OnRestoringFailed(RestoreIAPBaseError error)
        {
            Logger.Log("Restore failed: " + error);
            if (this.OnRestoreFailed != null)
            {
                this.OnRestoreFailed();
            }
        }

        #endregion
    }
}
