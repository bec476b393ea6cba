// Stand-in for the store (UnityEngine.Purchasing): it initializes with the products it is given;
// a purchase is answered unpaid, unless a test's own call has made it approve purchases. What was
// bought is owned, with a receipt, for the rest of the run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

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
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            // The type is dropped in this stub; Unity's ProductDefinition keeps it in its type
            // property.
            this.id = id;
        }

        public string id { get; private set; }
        public string storeSpecificId { get { return id; } }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true in this stub; in Unity it depends on the product data the store sends back.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return UnityPurchasing.owned.Contains(definition.id); } }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(IEnumerable<Product> products) { this.products = products.ToList(); }

        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
        public Product[] all { get { return products.ToArray(); } }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        internal static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>False unless a test sets it: the store then answers every purchase unpaid.</summary>
        public static bool ApprovesPurchases { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.definitions.Select(d => new Product(d)));
            // Answers at once, inside Initialize, unlike Unity, where the listener is called once
            // the store has replied.
            listener.OnInitialized(store, store);
        }

        internal static void Clear()
        {
            owned.Clear();
            ApprovesPurchases = false;
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, IEnumerable<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (!ApprovesPurchases)
                {
                    EngineHost.Print("Store: purchase of " + product.definition.id + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                EngineHost.Print("Store: purchase of " + product.definition.id + " paid");
                owned.Add(product.definition.id);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            /// <summary>
            /// Hands every owned product to the game again, then reports success. As the store answers
            /// apart from the game, an exception in the game's handler is logged and the restore goes on.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (Product product in products.all.Where(p => p.hasReceipt))
                {
                    try
                    {
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    catch (Exception e)
                    {
                        EngineHost.LogException(e);
                    }
                }
                callback(true);
            }
        }
    }
}
