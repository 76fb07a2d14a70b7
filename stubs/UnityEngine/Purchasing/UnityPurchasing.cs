// Stand-in for Unity IAP (UnityEngine.Purchasing): the app store behind the in-app store module. It lists
// the products of StandInStore's listing with their prices and answers unpaid: nothing is owned, a purchase
// fails as PaymentDeclined and a restore finds nothing. Only a test's own call (StandInStore.MarkPaidForTest)
// marks a product paid. Answers come during the call, not a frame later.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    /// <summary>
    /// Receives the store's answers.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    /// <summary>
    /// The restore of an account's purchases (Unity IAP's Apple extension; the only one here).
    /// </summary>
    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>
        /// ProcessPurchase comes for each product the account has paid for, then the callback with
        /// whether the restore worked.
        /// </summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    /// <summary>
    /// The products the app sells, by id and type.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            this.definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string price)
        {
            this.localizedPriceString = price;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, string price)
        {
            this.definition = definition;
            this.metadata = new ProductMetadata(price ?? string.Empty);
            this.availableToPurchase = price != null;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        /// <summary>
        /// True for a non-consumable the account has paid for.
        /// </summary>
        public bool hasReceipt
        {
            get { return this.definition.type != ProductType.Consumable && StandInStore.IsPaid(this.definition.id); }
        }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        public Product[] all
        {
            get { return this.products; }
        }

        public Product WithID(string id)
        {
            return Array.Find(this.products, product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            this.purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Connects to the store: OnInitialized with the products (those not in the store's listing are
        /// unavailable), or OnInitializeFailed when none is in it.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.definitions)
            {
                products.Add(new Product(definition, StandInStore.PriceOf(definition.id)));
            }
            if (!products.Exists(product => product.availableToPurchase))
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StandInStore.Controller controller = new StandInStore.Controller(listener, new ProductCollection(products.ToArray()));
            listener.OnInitialized(controller, controller);
        }
    }
}
