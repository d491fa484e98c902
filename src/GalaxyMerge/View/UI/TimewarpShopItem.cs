/*
 * Fills a time warp's shop entry from its config and, once a purchase succeeds, pays out gold at
 * once. The payout is what GlobalController.CalculateEarnings returns for the moment Item.Hours
 * hours from now. That same amount is added to the player's gold and to the total gold count.
 */
using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Shop entry of a time warp: buying it pays the gold the fighting aircraft earn in its hours.
    /// </summary>
    public class TimewarpShopItem : ShopItem<TimewarpConfig>
    {
        [SerializeField] private TMP_Text _nameText;
        [SerializeField] private TMP_Text _hoursText;
        [SerializeField] private TMP_Text _priceText;
        [SerializeField] private Image _icon;

        public override void SetUp(TimewarpConfig config)
        {
            base.SetUp(config);

            _nameText.text = config.Name;
            // A config with Hours 3 shows "3h".
            _hoursText.text = config.Hours + "h";
            _priceText.text = config.Price.ToString();
            _icon.sprite = config.Icon;
        }

        protected override void OnItemPurchaseSuccess(PurchaseMethod<TimewarpConfig> purchaseMethod)
        {
            // Earnings are asked for the moment Item.Hours ahead of now; a 2-hour warp asks for
            // two hours from now.
            var earned = GlobalController.Instance.CalculateEarnings(DateTime.Now.AddHours(Item.Hours));
            ShopManager.Instance.Gold += earned;
            GoldEarningController.Instance.AddTotalGold(earned);
        }
    }
}
