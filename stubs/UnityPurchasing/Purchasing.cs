// Stand-in for the Unity IAP SDK (UnityEngine.Purchasing): a local store, the Apple store on IPhonePlayer
// and OSXPlayer and Google Play on any other platform. Initialize answers OnInitialized on the next frame
// with a product for each one the builder was given, its price and title from the catalogue the host
// fills (StoreStandIn.Catalogue); a purchase answers unpaid (OnPurchaseFailed) on the next frame; only a
// test's own call, StoreStandIn.CompletePurchaseForTest, makes the store pay; a restore hands the paid
// products back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only two of Unity IAP's product types are declared in this stub; Unity IAP also has
    /// Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // Store-specific ids of a product: (store, id) pairs.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<KeyValuePair<string, string>> _ids = new List<KeyValuePair<string, string>>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _ids.Add(new KeyValuePair<string, string>(store, id));
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        // The store this stand-in plays, by the platform.
        public string CurrentStore
        {
            get
            {
                RuntimePlatform platform = Application.platform;
                return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.OSXPlayer ? "AppleAppStore" : GooglePlay.Name;
            }
        }

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly StandardPurchasingModule Module;
        internal readonly List<Product> Products = new List<Product>();

        private ConfigurationBuilder(StandardPurchasingModule module)
        {
            Module = module;
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder(module);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            if (storeIDs != null)
            {
                foreach (var pair in storeIDs)
                {
                    if (pair.Key == Module.CurrentStore)
                    {
                        storeId = pair.Value;
                    }
                }
            }
            Products.RemoveAll(p => p.definition.id == id);
            Products.Add(new Product(new ProductDefinition(id, storeId)));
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

    // A product's entry in the store's catalogue; a product the catalogue lacks has no price and no title.
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string localizedTitle { get; private set; }

        public ProductMetadata(string priceString, decimal price, string title)
        {
            localizedPriceString = priceString;
            localizedPrice = price;
            localizedTitle = title;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true in this stub, for every product; in Unity IAP this flag comes from the store
        /// and is false for a product the store does not offer.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            ProductMetadata entry;
            metadata = StoreStandIn.Catalogue.TryGetValue(definition.id, out entry) ? entry : new ProductMetadata(string.Empty, 0m, string.Empty);
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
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
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StoreStandIn(listener, builder.Products);
            // This stub always answers OnInitialized, even when the builder holds no products, and
            // never calls OnInitializeFailed; Unity IAP reports OnInitializeFailed when no product
            // is available from the store.
            Engine.NextFrame(() =>
            {
                StoreStandIn.Current = store;
                Console.WriteLine("[Store] " + builder.Module.CurrentStore + " initialized with "
                    + builder.Products.Count + " products");
                listener.OnInitialized(store, store);
            });
        }
    }

    // The store itself: controller and extensions of the last Initialize.
    public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // Host: the store's catalogue, by product id.
        public static readonly Dictionary<string, ProductMetadata> Catalogue = new Dictionary<string, ProductMetadata>();

        internal static StoreStandIn Current;
        private static int _transactionCount;
        // The customer's paid products, by product id.
        private static readonly List<string> _paid = new List<string>();
        private readonly IStoreListener _listener;

        public ProductCollection products { get; private set; }

        internal StoreStandIn(IStoreListener listener, List<Product> productList)
        {
            _listener = listener;
            products = new ProductCollection(new List<Product>(productList));
        }

        public void InitiatePurchase(Product product)
        {
            Engine.NextFrame(() =>
            {
                Console.WriteLine("[Store] purchase " + product.definition.storeSpecificId + " -> "
                    + PurchaseFailureReason.PaymentDeclined + " (unpaid)");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Engine.NextFrame(() =>
            {
                List<Product> paid = _paid.Select(products.WithID).Where(p => p != null).ToList();
                Console.WriteLine("[Store] restore transactions -> true (" + paid.Count + " restored)");
                foreach (Product product in paid)
                {
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        // Test hook, called only by tests: the store is paid for the product and the listener of the
        // last Initialize processes the purchase at once.
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            if (Current == null)
            {
                throw new InvalidOperationException("The store is not initialized.");
            }
            Product product = Current.products.WithID(productId);
            if (product == null)
            {
                throw new ArgumentException("Unknown product: " + productId);
            }
            product.transactionID = "TEST-" + (++_transactionCount);
            if (!_paid.Contains(productId))
            {
                _paid.Add(productId);
            }
            Console.WriteLine("[Store] purchase " + product.definition.storeSpecificId + " -> paid (test) "
                + product.transactionID);
            return Current._listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
