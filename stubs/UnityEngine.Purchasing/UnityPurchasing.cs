// Stand-in for Unity IAP's store (UnityPurchasing, ConfigurationBuilder, the store listener and
// controller): a billing service is not rebuilt; it answers unpaid. A purchase the game starts fails
// with PurchasingUnavailable; only a test's own call (CompletePurchaseForTest) completes one.

using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, new ProductMetadata());
        }

        // Stand-in only: the metadata (price string, currency, price) a real store would report.
        public ConfigurationBuilder AddProduct(string id, ProductType type, ProductMetadata metadata)
        {
            Products.Add(new Product(new ProductDefinition(id, id, type), metadata));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static IStoreListener _listener;
        private static Store _store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            _listener = listener;
            _store = new Store(new ProductCollection(builder.Products.ToArray()));
            listener.OnInitialized(_store, _store);
        }

        // Test hook, not part of Unity IAP: completes a purchase of the product as if the store had
        // charged for it. Nothing but a test calls it.
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            return _listener.ProcessPurchase(new PurchaseEventArgs(_store.products.WithID(productId)));
        }

        private class Store : IStoreController, IExtensionProvider
        {
            public Store(ProductCollection products)
            {
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
            }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                if (product == null)
                {
                    var unknown = new Product(new ProductDefinition(productId, productId, ProductType.Consumable),
                        new ProductMetadata());
                    _listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                InitiatePurchase(product);
            }
        }
    }
}
