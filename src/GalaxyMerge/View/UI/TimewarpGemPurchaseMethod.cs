/*
 * Lets a time warp be bought with gems. It is always active, allowed when the gem balance covers
 * the price, and deducts the price when charged. SetUp only runs the base setup.
 */
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class TimewarpGemPurchaseMethod : PurchaseMethod<TimewarpConfig>
    {
        public override bool CanBuy(TimewarpConfig config)
        {
            return
                ShopManager.Instance.Gems >= config.Price;
        }

        public override void Charge(TimewarpConfig config, Action<bool> callback)
        {
            // Checked again at charge time. If gems fall short, the callback gets false and
            // nothing is deducted.
            if (!CanBuy(config))
            {
                callback(false);
                return;
            }

            ShopManager.Instance.Gems -= config.Price;
            callback(true);
        }

        public override bool IsActive(TimewarpConfig config)
        {
            return true;
        }

        public override void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public override void SetUp(TimewarpConfig config)
        {
            base.SetUp(config);
        }
    }
}
