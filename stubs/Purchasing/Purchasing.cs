// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with the registered products that declines every purchase unless a test sets it to pay.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseFailureReason { Unknown, PaymentDeclined, DuplicateTransaction }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IUnityChannelExtensions : IStoreExtension { string GetLastPurchaseError(); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule first) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!ids.Contains(id)) ids.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        internal string id;
        /// <summary>
        /// A product with no entry in Prices costs 0.99 here, and the currency is always USD,
        /// whereas in Unity IAP these values come from the store.
        /// </summary>
        public decimal localizedPrice => StoreStandIn.Prices.TryGetValue(id, out var p) ? p : 0.99m;
        public string localizedPriceString => "$" + localizedPrice.ToString("0.00", CultureInfo.InvariantCulture);
        public string isoCurrencyCode => "USD";
    }

    public class Product
    {
        internal Product(string id)
        {
            definition = new ProductDefinition { id = id };
            metadata = new ProductMetadata { id = id };
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal Product[] items;
        public Product[] all => items;
        public Product WithID(string id) => items.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    [Serializable]
    public class UnityChannelPurchaseInfo
    {
        public string productCode;
        public string gameOrderId;
        public string orderQueryToken;
    }

    [Serializable]
    public class UnityChannelPurchaseError
    {
        public string error;
        public UnityChannelPurchaseInfo purchaseInfo;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StoreStandIn(listener, builder.ids.Select(id => new Product(id)).ToArray());
            // OnInitialized is called before Initialize returns, whereas Unity IAP reports
            // initialization later through the listener.
            listener.OnInitialized(store, store);
        }
    }

    /// The store itself. Tests set PayNextPurchase (and optionally Prices) before a purchase; nothing else does.
    public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions, IUnityChannelExtensions
    {
        public static bool PayNextPurchase;
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        internal static readonly HashSet<string> IssuedReceipts = new HashSet<string>();

        readonly IStoreListener listener;

        internal StoreStandIn(IStoreListener listener, Product[] items)
        {
            this.listener = listener;
            products = new ProductCollection { items = items };
        }

        public ProductCollection products { get; }

        /// <summary>
        /// No store dialog opens here: the purchase is declined unless PayNextPurchase is set, and
        /// a paid purchase uses up that flag.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (!PayNextPurchase)
            {
                Debug.Log("Store: purchase of " + product.definition.id + " declined (unpaid)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            PayNextPurchase = false;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = new JObject { ["Store"] = "StandIn", ["TransactionID"] = product.transactionID, ["ProductId"] = product.definition.id, ["PurchaseDate"] = DateTime.UtcNow }.ToString(Formatting.None);
            IssuedReceipts.Add(product.receipt);
            Debug.Log("Store: purchase of " + product.definition.id + " paid by test, transaction " + product.transactionID);
            // The PurchaseProcessingResult is ignored, so nothing stays pending for
            // ConfirmPendingPurchase, which only logs.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void ConfirmPendingPurchase(Product product) => Debug.Log("Store: confirm pending purchase " + product.definition.id);

        /// <summary>
        /// Every extension request returns this same store object, unlike Unity IAP, which returns
        /// the extension of the platform's store.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store: restore transactions, nothing to restore");
            // The callback always gets false, and no purchase is replayed.
            callback(false);
        }

        public string GetLastPurchaseError() => "{}";
    }
}
