// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in with no store behind it. Initialization
// works; every purchase fails as not paid, unless a test has called StandInStore.PayNextPurchase for that id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IExtensionProvider { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    // Store-specific ids per store name, filled by a collection initializer.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, string store) { ids[store] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true in this stub; in Unity IAP it reflects whether the store offers the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(List<Product> list) { this.list = list; }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            /// <summary>
            /// The key is ignored in this stub, so no receipt is ever checked against it.
            /// </summary>
            public void SetPublicKey(string key) { }
        }

        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (typeof(T) == typeof(IGooglePlayConfiguration)) return (T)(object)new GooglePlayConfiguration();
            return default(T);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            if (storeIDs != null)
                foreach (var kv in storeIDs) if (kv.Key == GooglePlay.Name) storeId = kv.Value;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class UnityPurchasing
    {
        class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public Controller(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
            public ProductCollection products { get; private set; }

            // Answers on the next frame, as a store would.
            public void InitiatePurchase(Product product)
            {
                if (product == null) return;
                bool paid = StandInStore.TakePayment(product.definition.id);
                Engine.Post(() =>
                {
                    // The returned result is ignored here: Pending does not hold the purchase for
                    // a later confirmation as it does in Unity IAP.
                    if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                });
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new ProductCollection(builder.products.Select(d => new Product(d)).ToList());
            var controller = new Controller(listener, products);
            Engine.Post(() => listener.OnInitialized(controller, controller));
        }
    }

    // Test-only switch of the billing stand-in: nothing in the game calls it.
    public static class StandInStore
    {
        static readonly List<string> paid = new List<string>();

        // The next InitiatePurchase of this product id is answered with ProcessPurchase instead of a failure.
        public static void PayNextPurchase(string productId) { lock (paid) paid.Add(productId); }

        // Forgets every payment a test set up and did not use.
        public static void Reset() { lock (paid) paid.Clear(); }

        internal static bool TakePayment(string productId) { lock (paid) return paid.Remove(productId); }
    }
}
