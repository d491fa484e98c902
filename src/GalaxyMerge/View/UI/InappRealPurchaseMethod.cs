/*
 * A real-money purchase method for in-app products. It is always active and always allowed, shows
 * the store's price string from SwiftPurchaser, and hands the product to SwiftPurchaser when
 * charged.
 */
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using Swift.Purchaser;
using System;

namespace GalaxyMerge.View.UI
{
    public class InappRealPurchaseMethod : PurchaseMethod<InappConfig>
    {
        public override bool CanBuy(InappConfig config)
        {
            return true;
        }

        public override void Charge(InappConfig config, Action<bool> callback)
        {
            // The callback passed in is not called here.
            SwiftPurchaser.Instance.BuyProduct(config.Product);
        }

        public override bool IsActive(InappConfig config)
        {
            return true;
        }

        public override void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public override void SetUp(InappConfig config)
        {
            base.SetUp(config);
            PriceText.text = SwiftPurchaser.Instance.GetPriceString(config.Product);
        }
    }
}
