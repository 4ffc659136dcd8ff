// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that answers unpaid. Initialize
// hands the listener a controller holding the configured products (no receipts); a purchase fails as
// declined (UserCancelled) unless a test has set FakeStore.PayNextPurchase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>FOR TESTS ONLY. Nothing in the game, the host or the environment sets this.</summary>
    public static class FakeStore
    {
        /// <summary>FOR TESTS ONLY: when a test sets it, the next InitiatePurchase pays (the product
        /// gets a receipt and ProcessPurchase is called) instead of failing; it then turns off.</summary>
        public static bool PayNextPurchase { get; set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public enum FakeStoreUIMode { StandardUser }

    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { UserCancelled }

    // The stand-in never fails to initialize, so no reason is ever given.
    public enum InitializationFailureReason { }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule
    {
        public bool useMockBillingSystem;
        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    /// <summary>A product's store-specific ids: pairs of {id, store name}.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            idByStore[store] = id;
        }

        internal string IdFor(string store)
        {
            string id;
            return idByStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module argument is ignored in this stub, whereas Unity IAP builds the
            // configuration from it.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            bool apple = Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer;
            string storeId = storeIDs == null ? null : storeIDs.IdFor(apple ? AppleAppStore.Name : GooglePlay.Name);
            products.Add(new Product(new ProductDefinition(id, storeId ?? id)));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true in this stub; Unity IAP reports the store's answer for each product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        public Product[] all { get { return products; } }

        public Product WithID(string id)
        {
            return Array.Find(products, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized is called at once, inside Initialize, whereas Unity IAP reports
            // initialization later, asynchronously.
            var controller = new FakeStoreController(listener, builder.products.ToArray());
            listener.OnInitialized(controller, new FakeExtensionProvider());
        }
    }

    class FakeStoreController : IStoreController
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public FakeStoreController(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public void InitiatePurchase(Product product)
        {
            if (FakeStore.PayNextPurchase) {
                FakeStore.PayNextPurchase = false;
                product.hasReceipt = true;
                // A completed purchase is consumed: no receipt is left pending.
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) {
                    product.hasReceipt = false;
                }
            } else {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            product.hasReceipt = false;
        }
    }

    class FakeExtensionProvider : IExtensionProvider
    {
        public T GetExtension<T>()
        {
            object extension = new FakeAppleExtensions();
            return extension is T ? (T)extension : default(T);
        }
    }

    class FakeAppleExtensions : IAppleExtensions
    {
        // Nothing was ever bought here, so there is nothing to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }
    }
}
