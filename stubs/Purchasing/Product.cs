// Stand-in for Unity IAP (UnityEngine.Purchasing): a product the game registered, and what a purchase hands over.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    // The stand-in store has no price list: no price, no currency.
    public class ProductMetadata
    {
        public string localizedPriceString { get { return string.Empty; } }
        public decimal localizedPrice { get { return 0m; } }
        public string isoCurrencyCode { get { return string.Empty; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }
}
