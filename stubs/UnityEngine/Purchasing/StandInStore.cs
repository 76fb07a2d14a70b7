// Stand-in for Unity IAP (UnityEngine.Purchasing): the app store's side, the stand-in's own API (not Unity's).
// The listing is what the store's console lists for this app; every purchase fails unpaid unless a test marked
// the product paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The app store: its listing of the app's products with their prices, and the products this account
    /// has paid for (none, unless a test says so).
    /// </summary>
    public static class StandInStore
    {
        private const string Prefix = "com.zenletix.trucks.";

        /// <summary>
        /// The store's listing: product id and localized price.
        /// </summary>
        private static readonly Dictionary<string, string> listing = new Dictionary<string, string>
        {
            { Prefix + "building.color", "$1.99" },
            { Prefix + "building.carwash", "$1.99" },
            { Prefix + "building.roof", "$1.99" },
            { Prefix + "vehicle.tank", "$1.99" },
            { Prefix + "vehicle.drill", "$1.99" },
            { Prefix + "vehicle.streetcleaner", "$1.99" },
            { Prefix + "buildingbundle01", "$3.99" },
            { Prefix + "vehiclebundle01", "$3.99" },
            { Prefix + "bundle01", "$6.99" }
        };

        private static readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>
        /// For tests only: the account has paid for the product. From then on the store reports it owned
        /// (at initialization and on restore) and a purchase of it goes through. Nothing else marks a
        /// product paid.
        /// </summary>
        public static void MarkPaidForTest(string productId)
        {
            paid.Add(productId);
        }

        /// <summary>
        /// For tests only: forgets every product marked paid.
        /// </summary>
        public static void ClearPaidForTest()
        {
            paid.Clear();
        }

        internal static bool IsPaid(string productId)
        {
            return paid.Contains(productId);
        }

        /// <summary>
        /// The listed price, or null for a product the store does not list.
        /// </summary>
        internal static string PriceOf(string productId)
        {
            string price;
            return listing.TryGetValue(productId, out price) ? price : null;
        }

        /// <summary>
        /// The connection an initialized app gets: purchases and the restore.
        /// </summary>
        internal sealed class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            private readonly ProductCollection collection;

            internal Controller(IStoreListener listener, ProductCollection collection)
            {
                this.listener = listener;
                this.collection = collection;
            }

            public ProductCollection products
            {
                get { return this.collection; }
            }

            /// <summary>
            /// Goes through only for a product marked paid; else fails as the payment declined.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (product == null || !product.availableToPurchase)
                {
                    this.listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (IsPaid(product.definition.id))
                {
                    this.listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("Store: payment for " + product.definition.id + " declined (not paid).");
                    this.listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T ? (T)(object)this : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (Product product in this.collection.all)
                {
                    if (product.hasReceipt)
                    {
                        this.listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                }
                callback(true);
            }
        }
    }
}
