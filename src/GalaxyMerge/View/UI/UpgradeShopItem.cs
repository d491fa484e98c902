using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Shop entry of one upgrade; buying raises its level by one.
    /// </summary>
    public class UpgradeShopItem : ShopItem<UpgradeConfig>
    {
        public Button UpgradeButton;

        protected override void OnItemPurchaseSuccess(PurchaseMethod<UpgradeConfig> purchaseMethod)
        {
            UpgradeData.Upgrade(Item);
            AnalyticsManager.Instance.SendEventBuyUpgrade(Item.Name, UpgradeData.GetUpgradeData(Item).Level + 1);
            AircraftController.Instance.UpdateConfigs();
        }
    }
}
