/*
 * Wraps Unity IAP behind IStore: Setup registers each item as a product keyed by StoreProductID
 * and starts initialization, and OnInitialized stores the controller and copies each product's
 * localized price and receipt status onto the items before raising OnSetupSucceeded. Purchases
 * start with Purchase and end in ProcessPurchase or OnPurchaseFailed, which turn Unity's results
 * into the module's own events and error codes. During a restore, isRestoring makes
 * ProcessPurchase collect the products it reports instead of announcing them, and the collected
 * list goes out with OnRestoringSucceeded once the restore's callback reports success.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// The app store through Unity IAP: the items are its products (by StoreProductID); prices and
    /// ownership (a receipt) are what it reports.
    /// </summary>
    public class UnityStore : IStore, IStoreListener
    {
        /// <summary>
        /// Holds the very list passed to Setup, not a copy, so price and ownership written here
        /// land on the caller's item objects.
        /// </summary>
        private List<BaseItemData> items = new List<BaseItemData>();
        private IStoreController controller;
        private IExtensionProvider extensions;
        /// <summary>
        /// True only between starting a restore and its completion callback; ProcessPurchase uses
        /// it to tell restored purchases from new ones.
        /// </summary>
        private bool isRestoring;
        private List<BaseItemData> restored;

        public event Action OnSetupSucceeded;
        public event Action<List<BaseItemData>> OnRestoringSucceeded;
        public event Action<RestoreIAPBaseError> OnRestoringFailed;
        public event Action<InitializeIAPBaseError> OnSetupFailed;
        public event Action<BaseItemData> OnPurchasingSucceeded;
        public event Action<IAPBasePurchaseError> OnPurchasingFailed;

        public void Setup(List<BaseItemData> itemsSold)
        {
            this.items = itemsSold;
            // Cleared so ProductOf returns null until the new initialization ends, which keeps
            // CanPurchase false meanwhile.
            this.controller = null;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (BaseItemData item in itemsSold)
            {
                // The int is cast directly to Unity's ProductType, so its numbering must match
                // that enum's.
                builder.AddProduct(item.StoreProductID, (ProductType)item.ItemType);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public List<BaseItemData> GetProducts()
        {
            // A new list holding the same item objects, so callers can change the list, but edits
            // to an item show here too.
            return new List<BaseItemData>(this.items);
        }

        public List<BaseItemData> GetBoughtProducts()
        {
            return this.items.FindAll(item => item.IsBought);
        }

        public bool CanPurchase(BaseItemData itemData)
        {
            Product product = this.ProductOf(itemData);
            return product != null && product.availableToPurchase;
        }

        public void Purchase(BaseItemData itemData)
        {
            this.controller.InitiatePurchase(this.ProductOf(itemData));
        }

        public void RestorePurchases()
        {
            // When no Apple extension is available the restore fails at once with NotImplemented
            // and no restore is started.
            IAppleExtensions restorer = this.extensions.GetExtension<IAppleExtensions>();
            if (restorer == null)
            {
                this.Raise(this.OnRestoringFailed, RestoreIAPBaseError.NotImplemented);
                return;
            }

            this.isRestoring = true;
            // A fresh list per restore, filled by ProcessPurchase while isRestoring is set and
            // handed to OnRestoringSucceeded as is; items found are not marked bought here.
            this.restored = new List<BaseItemData>();
            restorer.RestoreTransactions(success =>
            {
                this.isRestoring = false;
                if (success)
                {
                    this.Raise(this.OnRestoringSucceeded, this.restored);
                }
                else
                {
                    this.Raise(this.OnRestoringFailed, RestoreIAPBaseError.Unknown);
                }
            });
        }

        #region Unity IAP answers

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
            foreach (BaseItemData item in this.items)
            {
                Product product = this.ProductOf(item);
                if (product != null)
                {
                    item.ItemPrice = product.metadata.localizedPriceString;
                    // hasReceipt sets ownership both ways, so an item marked bought earlier reads
                    // false again if its product has no receipt.
                    item.IsBought = product.hasReceipt;
                }
            }

            if (this.OnSetupSucceeded != null)
            {
                this.OnSetupSucceeded();
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            InitializeIAPBaseError reason;
            // Reasons without a match here become Unknown.
            switch (error)
            {
                case InitializationFailureReason.PurchasingUnavailable:
                    reason = InitializeIAPBaseError.IAPDisabledOnDevice;
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    reason = InitializeIAPBaseError.NoIAPItems;
                    break;
                case InitializationFailureReason.AppNotKnown:
                    reason = InitializeIAPBaseError.AppUnknown;
                    break;
                default:
                    reason = InitializeIAPBaseError.Unknown;
                    break;
            }

            this.Raise(this.OnSetupFailed, reason);
        }

        /// <summary>
        /// A paid purchase, or one the restore found.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Unity reports its product id, so the item is found by StoreProductID; a product that
            // no item claims is ignored but still completed.
            BaseItemData item = this.items.Find(x => x.StoreProductID == e.purchasedProduct.definition.id);
            if (item != null)
            {
                if (this.isRestoring)
                {
                    this.restored.Add(item);
                }
                else
                {
                    item.IsBought = true;
                    this.Raise(this.OnPurchasingSucceeded, item);
                }
            }

            // Complete tells Unity IAP the purchase needs no further processing, for found,
            // restored and unknown products alike.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            IAPBasePurchaseError reason;
            switch (failureReason)
            {
                case PurchaseFailureReason.PurchasingUnavailable:
                    reason = IAPBasePurchaseError.IAPUnavailable;
                    break;
                case PurchaseFailureReason.ExistingPurchasePending:
                    reason = IAPBasePurchaseError.ExistingPurchasePending;
                    break;
                case PurchaseFailureReason.ProductUnavailable:
                    reason = IAPBasePurchaseError.ItemUnavailable;
                    break;
                case PurchaseFailureReason.SignatureInvalid:
                    reason = IAPBasePurchaseError.SignatureInvalid;
                    break;
                case PurchaseFailureReason.UserCancelled:
                    reason = IAPBasePurchaseError.UserCancelled;
                    break;
                case PurchaseFailureReason.PaymentDeclined:
                    reason = IAPBasePurchaseError.PaymentDeclined;
                    break;
                default:
                    reason = IAPBasePurchaseError.Unknown;
                    break;
            }

            this.Raise(this.OnPurchasingFailed, reason);
        }

        #endregion

        /// <summary>
        /// Null before initialization or for an id Unity does not know.
        /// </summary>
        private Product ProductOf(BaseItemData item)
        {
            return this.controller != null ? this.controller.products.WithID(item.StoreProductID) : null;
        }

        private void Raise<T>(Action<T> handler, T argument)
        {
            if (handler != null)
            {
                handler(argument);
            }
        }
    }
}
