using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using Swift.Ads;
using System;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// A free aircraft for a rewarded ad, offered on the highest level sold for gold while an ad is
    /// ready.
    /// </summary>
    public class AdPurchaseMethod : PurchaseMethod<AircraftConfig>
    {
        public override bool CanBuy(AircraftConfig config)
        {
            // Unlike IsActive, this does not require the highest gold level. It needs only a ready
            // ad and a slot for the aircraft.
            return ShopManager.Instance.IsVideoAdReady() && AircraftController.Instance.HasFreeSlots();
        }

        /// <summary>
        /// Succeeds only for a fully watched ad, which starts the cooldown of the offer.
        /// </summary>
        public override void Charge(AircraftConfig config, Action<bool> callback)
        {
            // This is checked again because the ad may have stopped being ready, or the slots
            // filled, since the button was set up.
            if (!CanBuy(config))
            {
                callback(false);
                return;
            }

            Ad.Show(AdType.Rewarded, AdPlaces.FreePlane, finished =>
            {
                if (finished)
                {
                    // Local time in the current culture's format.
                    ShopData.Data.LastAircraftForAdWatchTime = DateTime.Now.ToString();
                }

                // A skipped ad reports false and leaves the cooldown as it was.
                callback(finished);
            });
        }

        public override bool IsActive(AircraftConfig config)
        {
            return ShopManager.Instance.IsVideoAdReady() && ShopManager.Instance.GetHighestCostAircraftForGold() == config;
        }

        public override void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public override void SetUp(AircraftConfig config)
        {
            base.SetUp(config);
            // Every method of an item is set up, so only the offered one may count as free.
            SetFree(IsActive(config));
        }
    }
}
