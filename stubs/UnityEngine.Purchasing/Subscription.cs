// Stand-in for Unity IAP's subscription check: it reads the product's receipt, and no product has
// one here, so a subscription is never active.

using System;

namespace UnityEngine.Purchasing
{
    public enum Result
    {
        False = 1
    }

    public class SubscriptionInfo
    {
        private readonly string _productId;

        public SubscriptionInfo(string productId)
        {
            _productId = productId;
        }

        public string getProductId()
        {
            return _productId;
        }

        public DateTime getPurchaseDate()
        {
            return DateTime.MinValue;
        }

        public DateTime getExpireDate()
        {
            return DateTime.MinValue;
        }

        public Result isSubscribed()
        {
            return Result.False;
        }

        public Result isFreeTrial()
        {
            return Result.False;
        }

        public TimeSpan getRemainingTime()
        {
            return TimeSpan.Zero;
        }
    }

    public class SubscriptionManager
    {
        private readonly Product _product;

        /// <summary>
        /// intro_json is ignored here; Unity's reads introductory-price data from it.
        /// </summary>
        public SubscriptionManager(Product product, string intro_json)
        {
            _product = product;
        }

        // No product has a receipt here: the info always reports no subscription.
        public SubscriptionInfo getSubscriptionInfo()
        {
            return new SubscriptionInfo(_product.definition.storeSpecificId);
        }
    }
}
