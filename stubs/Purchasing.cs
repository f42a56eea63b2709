// Stand-in for Unity's in-app purchasing, a billing service that is not rebuilt. It answers every
// purchase unpaid; only a test's own call to StoreStandIn.LetPay makes the next one go through.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule, IExtensionProvider
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    /// <summary>A product's id in each store.</summary>
    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, string store) => byStore[store] = id;
        public IEnumerator GetEnumerator() => byStore.GetEnumerator();
    }

    public class ProductMetadata
    {
        public string localizedTitle, localizedDescription, localizedPriceString;
    }

    public class Product
    {
        public readonly string id;
        public readonly ProductMetadata metadata;

        public Product(string id)
        {
            this.id = id;
            // Title, description and price text are made from the id here, not fetched from a
            // store as in Unity.
            metadata = new ProductMetadata { localizedTitle = id, localizedDescription = "Pack " + id, localizedPriceString = "price of " + id };
        }
    }

    public class ProductCollection
    {
        public Product[] all;
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product(id));
            return this;
        }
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
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// This answers at once, inside Initialize, and never with OnInitializeFailed; in Unity the
        /// listener is called later, once the store replies, and can get a failure.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new StoreStandIn(listener, builder.products), new StandardPurchasingModule());
    }

    public class StoreStandIn : IStoreController
    {
        static bool paying;
        readonly IStoreListener listener;
        public ProductCollection products { get; }

        internal StoreStandIn(IStoreListener listener, List<Product> all)
        {
            this.listener = listener;
            products = new ProductCollection { all = all.ToArray() };
        }

        /// <summary>For a test's own call only: lets the next purchase be paid.</summary>
        public static void LetPay() => paying = true;

        public void InitiatePurchase(string productId)
        {
            var product = products.all.First(p => p.id == productId);
            Debug.Log("Store: purchase of " + productId + (paying ? " paid" : " not paid"));
            if (paying) listener.ProcessPurchase(new PurchaseEventArgs(product));
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            paying = false;
        }
    }
}

// Nothing of it is called; it only has to exist for a using directive.
namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : System.Exception { }
}
