using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using System;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Gold purchase of an aircraft at its current gold price, which rises with every sale; it
    /// needs enough gold and a free slot for the new aircraft.
    /// </summary>
    public class GoldPurchaseMethod : PurchaseMethod<AircraftConfig>
    {
        public override bool CanBuy(AircraftConfig config)
        {
            return
                ShopManager.Instance.Gold >= AircraftData.GetCurrentGoldPrice(config) &&
                AircraftController.Instance.HasFreeSlots();
        }

        public override void Charge(AircraftConfig config, Action<bool> callback)
        {
            // Gold or slots may have changed since the button was set up.
            if (!CanBuy(config))
            {
                callback(false);
                return;
            }

            // The price is read before UpgradeAircraftPrice raises it, so the buyer pays the old
            // price.
            ShopManager.Instance.Gold -= AircraftData.GetCurrentGoldPrice(config);
            AircraftData.UpgradeAircraftPrice(config);
            callback(true);
        }

        public override bool IsActive(AircraftConfig config)
        {
            return ShopManager.Instance.IsAvailableForPurchaseForGold(config);
        }

        public override void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public override void SetUp(AircraftConfig config)
        {
            base.SetUp(config);
            // This shows the price at setup time. SetUp has to run again after a sale to show the
            // raised price.
            PriceText.text = AircraftData.GetCurrentGoldPrice(config).ToPrettyString();
        }
    }
}
