/*
 * Contract for a purchasable product: an identifier, a Unity IAP product type, a default price and
 * a purchase-completion callback.
 */
using UnityEngine.Purchasing;

namespace Swift.Purchaser
{
    public interface IProduct
    {
        void OnPurchaseCompleted(Product product, bool silent);
        string ProductId { get; }
        ProductType ProductType { get; }
        string DefaultPrice { get; }
    }
}
