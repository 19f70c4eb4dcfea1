// Stand-in for Unity IAP (UnityEngine.Purchasing.UnityPurchasing) and the store behind it. The store answers unpaid:
// it lists the products the game registered, and every purchase fails as not paid (OnPurchaseFailed, PaymentDeclined).
// Only a test's own call to StandInStore.SetPaid may make one purchase paid; nothing in the game or the host calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore.Controller(listener, builder.productIds);
            listener.OnInitialized(store, store);
        }
    }

    public static class StandInStore
    {
        private static readonly List<string> paid = new List<string>();
        // The receipts this store issued: purchase token, its order and product (what a store's server-side check reads).
        private static readonly Dictionary<string, KeyValuePair<string, string>> issued = new Dictionary<string, KeyValuePair<string, string>>();

        /// <summary>
        /// The store's side of a receipt check (as a store's server API answers a game server): whether it issued this
        /// receipt, of this order, for this product.
        /// </summary>
        public static bool IsIssued(string productId, string orderId, string purchaseToken)
        {
            lock (issued)
            {
                KeyValuePair<string, string> receipt;
                return purchaseToken != null && issued.TryGetValue(purchaseToken, out receipt) && receipt.Key == orderId && receipt.Value == productId;
            }
        }

        /// <summary>For tests only: the next purchase of this product is paid (once).</summary>
        public static void SetPaid(string productId)
        {
            paid.Add(productId);
        }

        internal sealed class Configuration : IGooglePlayConfiguration, IAppleConfiguration
        {
            // The stand-in store signs nothing, so it has no use for the game's key.
            public void SetPublicKey(string key)
            {
            }

            // Nothing was ever bought on an Apple store here.
            public string appReceipt
            {
                get { return null; }
            }
        }

        internal sealed class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public Controller(IStoreListener listener, IEnumerable<string> productIds)
            {
                this.listener = listener;
                products = new ProductCollection
                {
                    all = productIds.Select(id => new Product
                    {
                        definition = new ProductDefinition { id = id, storeSpecificId = id },
                        metadata = new ProductMetadata(),
                        availableToPurchase = true
                    }).ToArray()
                };
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (!paid.Remove(product.definition.id))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                // A paid purchase carries a receipt in Unity IAP's Google Play form, for the game's server to verify.
                string token = Guid.NewGuid().ToString("N");
                product.transactionID = "GPA.standin-" + token;
                lock (issued)
                    issued[token] = new KeyValuePair<string, string>(product.transactionID, product.definition.id);
                string json = JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "orderId", product.transactionID },
                    { "productId", product.definition.id },
                    { "purchaseToken", token }
                });
                string payload = JsonConvert.SerializeObject(new Dictionary<string, string> { { "json", json }, { "signature", string.Empty } });
                product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "Store", "GooglePlay" },
                    { "TransactionID", product.transactionID },
                    { "Payload", payload }
                });
                if (listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }) == PurchaseProcessingResult.Complete)
                    ConfirmPendingPurchase(product);
            }

            public void ConfirmPendingPurchase(Product product)
            {
                product.transactionID = null;
                product.receipt = null;
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            // There is no Apple store to restore from.
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(false);
            }
        }
    }
}
