// Stand-in for Unity IAP's product types: a billing service is not rebuilt; no product carries a
// receipt, so every product reads as not purchased.

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
        public string isoCurrencyCode { get; } = "";
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        // No store issues receipts here.
        public bool hasReceipt => false;
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        public Product WithID(string id)
        {
            // all is never set here, so this throws; Unity's returns null for an unknown id.
            foreach (var product in all)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }

            return null;
        }
    }

    public class PurchaseEventArgs
    {
    }
}
