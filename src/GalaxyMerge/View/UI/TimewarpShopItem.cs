using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Shop entry of a time warp: buying it pays the gold the fighting aircraft earn in its hours.
    /// </summary>
    public class TimewarpShopItem : ShopItem<TimewarpConfig>
    {
        protected override void OnItemPurchaseSuccess(PurchaseMethod<TimewarpConfig> purchaseMethod)
        {
            var earned = GlobalController.Instance.CalculateEarnings(DateTime.Now.AddHours(Item.Hours));
            ShopManager.Instance.Gold += earned;
            GoldEarningController.Instance.AddTotalGold(earned);
        }
    }
}
