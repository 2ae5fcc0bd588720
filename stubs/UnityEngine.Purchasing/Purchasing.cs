// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that takes no money. Initializing registers
// the products added to the builder with a price (the one the caller gives, else UnityPurchasing.prices,
// else a fixed stand-in price) and reports success. EVERY purchase answers unpaid: the listener's
// OnPurchaseFailed(product, PaymentDeclined). Only a test's own call, UnityPurchasing.TestOnly_CompletePurchase,
// makes a purchase go through (ProcessPurchase); no setting enables it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
        void InitiatePurchase(string productId, string payload);
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ProductDefinition
    {
        public string id { get; }
        /// <summary>
        /// Always the same as id in this stub; in Unity IAP a store-specific id can be given apart
        /// from it.
        /// </summary>
        public string storeSpecificId => id;
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal price)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description;
            isoCurrencyCode = currencyCode; localizedPrice = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true here; in Unity IAP it follows what the store reports for the product.
        /// </summary>
        public bool availableToPurchase => true;
        public string transactionID { get; internal set; }
        /// <summary>The store's receipt: {"Store","TransactionID","Payload":{"json":{...},"signature"}} (no escaped quotes).</summary>
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(List<Product> list) { this.list = list; }
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<(string id, ProductType type, decimal? price)> products = new List<(string, ProductType, decimal?)>();
        ConfigurationBuilder() { }
        /// <summary>
        /// The modules passed are ignored here; Unity IAP uses them to pick the stores it talks to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        /// <summary>Adds a product; the price (in KRW, the game's prices) is the stand-in's own extra.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, decimal? price = null)
        {
            products.Add((id, type, price));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Prices (KRW) by product id for the products the caller adds without one (the host fills it from the game's data).</summary>
        public static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
        /// <summary>The price of a product that has none.</summary>
        public const decimal StandInPrice = 1200m;
        static Store store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var list = builder.products.Select(p =>
            {
                decimal price = p.price ?? (prices.TryGetValue(p.id, out var known) ? known : StandInPrice);
                var text = "₩" + price.ToString("#,0", CultureInfo.InvariantCulture);
                return new Product(new ProductDefinition(p.id, p.type), new ProductMetadata(text, p.id, "", "KRW", price));
            }).ToList();
            store = new Store(listener, new ProductCollection(list));
            Debug.Log("UnityPurchasing.Initialize: " + string.Join(", ", list.Select(p => p.definition.id + " " + p.metadata.localizedPriceString)));
            // The listener hears back before Initialize returns; in Unity IAP the answer comes
            // later, once the store has replied.
            if (list.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else listener.OnInitialized(store, store);
        }

        /// <summary>FOR TESTS ONLY: the store takes the money for a product and hands the purchase to the listener's
        /// ProcessPurchase (with a receipt carrying the payload of the last InitiatePurchase of it). Nothing else
        /// makes a purchase succeed.</summary>
        public static PurchaseProcessingResult TestOnly_CompletePurchase(string productId)
        {
            if (store == null) throw new InvalidOperationException("UnityPurchasing is not initialized");
            return store.Complete(productId);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            readonly Dictionary<string, string> payloads = new Dictionary<string, string>();
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(string productId, string payload)
            {
                var product = products.WithID(productId);
                if (product == null)
                {
                    Debug.Log("UnityPurchasing: no product " + productId);
                    listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata("", productId, "", "KRW", 0)), PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                payloads[productId] = payload ?? "";
                Debug.Log("UnityPurchasing.InitiatePurchase " + productId + " " + product.metadata.localizedPriceString + ": unpaid (the stand-in store takes no payment)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public PurchaseProcessingResult Complete(string productId)
            {
                var product = products.WithID(productId) ?? throw new ArgumentException("no product " + productId);
                product.transactionID = "standin." + Guid.NewGuid().ToString("N");
                payloads.TryGetValue(productId, out var payload);
                // The receipt's signature is left empty, unlike a real store's signed receipt.
                product.receipt = new JsonObject
                {
                    ["Store"] = "StandIn", ["TransactionID"] = product.transactionID,
                    ["Payload"] = new JsonObject
                    {
                        ["json"] = new JsonObject
                        {
                            ["orderId"] = product.transactionID, ["packageName"] = Application.identifier, ["productId"] = productId,
                            ["developerPayLoad"] = payload ?? "", ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                            ["purchaseState"] = 0, ["purchaseToken"] = product.transactionID,
                        },
                        ["signature"] = "",
                    },
                }.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
                Debug.Log("UnityPurchasing.TestOnly_CompletePurchase " + productId);
                return listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
