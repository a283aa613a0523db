// Stand-in for the outside packages Unity IAP (UnityEngine.Purchasing) and Google Play Games
// (GooglePlayGames), not the real services: billing answers unpaid unless a test approves the next
// purchase; achievements are kept as unlocked on this machine only.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable
    {
        public void Add(string id, string store) { }
        IEnumerator IEnumerable.GetEnumerator() { yield break; }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool hasReceipt { get; internal set; }
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        public Product[] set { get; }
        internal ProductCollection(Product[] products) { set = products; }
        internal Product WithID(string id) => Array.Find(set, p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static bool testApprovesNextPurchase;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(builder.products.ConvertAll(d => new Product(d)).ToArray()));
            // Calls OnInitialized at once, inside Initialize, whereas Unity IAP reports
            // initialization later, once the store has answered.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                // Declines every purchase unless a test set the flag first, whereas Unity IAP
                // opens the store's payment flow; the flag is cleared on approval, so it approves
                // one purchase only.
                if (!testApprovesNextPurchase) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                testApprovesNextPurchase = false;
                product.hasReceipt = true;
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public readonly HashSet<string> unlocked = new HashSet<string>();

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            // The callback is never invoked here, unlike Google Play Games, which reports the
            // outcome through it.
            unlocked.Add(achievementId);
        }
    }
}
