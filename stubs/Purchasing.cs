// Stand-in for Unity In-App Purchasing, a billing service that is not rebuilt here. There is no
// store: initialization always fails and nothing grants a product. Only a test's own call to the
// listener's ProcessPurchase, with a Product it makes, can stand for a purchase.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete }

    public interface IStoreController { }
    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>No store can be reached, so the listener is told at once that it failed.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; private set; }
    }

    public class Product
    {
        public Product(string id) { definition = new ProductDefinition(id); }
        public ProductDefinition definition { get; private set; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }
}
