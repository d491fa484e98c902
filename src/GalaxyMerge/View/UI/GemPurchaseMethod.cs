/*
 * Lets an aircraft be bought with gems. This method is offered only for a couple of levels
 * relative to the highest aircraft level reached. Buying needs enough gems and a free slot, and
 * charging deducts the gem price.
 */
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using System;
using TMPro;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class GemPurchaseMethod : PurchaseMethod<AircraftConfig>
    {
        public override bool CanBuy(AircraftConfig config)
        {
            return
                ShopManager.Instance.Gems >= config.GemPrice.GetValue() &&
                AircraftController.Instance.HasFreeSlots();
        }

        public override void Charge(AircraftConfig config, Action<bool> callback)
        {
            // Checked again at charge time because gems or free slots may have changed since the
            // button was shown. On failure nothing is deducted.
            if (!CanBuy(config))
            {
                callback(false);
                return;
            }

            ShopManager.Instance.Gems -= config.GemPrice.GetValue();
            callback(true);
        }

        /// <summary>
        /// Which levels can be bought with gems, by highest level reached: 1 gives none, 2 gives
        /// level 2, and 3 to 5 give levels 2 and 3. Above 5 it gives the levels three and two below
        /// the highest, so 8 offers levels 5 and 6. Anything below 1 gives none.
        /// </summary>
        public override bool IsActive(AircraftConfig config)
        {
            int lvl = ShopData.Data.HighestAircraftLevel;
            if (lvl == 1)
            {
                return false;
            }
            if (lvl == 2)
            {
                return config.Level == 2;
            }
            if (lvl >= 3 && lvl <= 5)
            {
                return config.Level == 2 || config.Level == 3;
            }
            if (lvl > 5)
            {
                return config.Level == lvl - 3 || config.Level == lvl - 2;
            }
            return false;
        }

        public override void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public override void SetUp(AircraftConfig config)
        {
            base.SetUp(config);
            PriceText.text = config.GemPrice.GetValue().ToPrettyString();
        }
    }
}
