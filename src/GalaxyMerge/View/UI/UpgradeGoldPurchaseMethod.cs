using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using System;
using System.Numerics;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Gold purchase of the next level of an upgrade, priced from the config's per-level prices;
    /// none is sold once the upgrade is at MaxLevel.
    /// </summary>
    public class UpgradeGoldPurchaseMethod : PurchaseMethod<UpgradeConfig>
    {
        public override bool CanBuy(UpgradeConfig config)
        {
            return
                !IsMaxLevel(config) &&
                ShopManager.Instance.Gold >= GetPrice(config);
        }

        public override void Charge(UpgradeConfig config, Action<bool> callback)
        {
            if (!CanBuy(config))
            {
                callback(false);
                return;
            }

            // GetPrice is read before the purchase raises the level, so this charges for the level
            // being bought.
            ShopManager.Instance.Gold -= GetPrice(config);
            callback(true);
        }

        public override bool IsActive(UpgradeConfig config)
        {
            // The method is always offered. At max level it shows "MAX" and CanBuy refuses.
            return true;
        }

        public override void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public override void SetUp(UpgradeConfig config)
        {
            base.SetUp(config);
            PriceText.text = IsMaxLevel(config) ? "MAX" : GetPrice(config).ToPrettyString();
        }

        private static bool IsMaxLevel(UpgradeConfig config)
        {
            // Level is the index of the last bought level, and -1 before any purchase. With
            // MaxLevel 10, Level 9 means all 10 are bought.
            return UpgradeData.GetUpgradeData(config).Level + 1 >= config.MaxLevel;
        }

        /// <summary>
        /// The price of the level after the bought one; level -1 (not bought) buys Prices[0].
        /// </summary>
        private static BigInteger GetPrice(UpgradeConfig config)
        {
            // Call this only below max level. Prices needs an entry for each index below MaxLevel,
            // and CanBuy and SetUp check IsMaxLevel first.
            return config.Prices[UpgradeData.GetUpgradeData(config).Level + 1].GetValue();
        }
    }
}
