// Stand-in for Unity IAP (UnityEngine.Purchasing): no store is reached. Initialize hands the listener a
// controller with the configured products; every purchase answers unpaid through OnPurchaseFailed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IExtensionProvider
    {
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

    public sealed class ProductDefinition
    {
        public readonly string id;

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public sealed class Product
    {
        public readonly ProductDefinition definition;
        /// <summary>
        /// Always true here; in Unity IAP this comes from the store's answer for the product.
        /// </summary>
        public readonly bool availableToPurchase = true;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public sealed class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(IEnumerable<Product> products)
        {
            all = products.ToList();
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public sealed class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is dropped; only the ID is kept.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener, builder.products.Select(d => new Product(d)));
            // The listener is called at once, before Initialize returns, whereas Unity IAP reports
            // later, after the store answers. The same object serves as controller and extensions.
            listener.OnInitialized(controller, controller);
        }

        private sealed class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, IEnumerable<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("[store] purchase of " + product.definition.id + " asked: not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
