using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Shop entry of one upgrade; buying raises its level by one.
    /// </summary>
    public class UpgradeShopItem : ShopItem<UpgradeConfig>
    {
        [SerializeField] private TMP_Text _nameText;
        [SerializeField] private TMP_Text _descriptionText;
        [SerializeField] private TMP_Text _levelText;

        public Button UpgradeButton;

        /// <summary>
        /// The level shows as bought levels out of MaxLevel, e.g. "0/10" before the first purchase.
        /// </summary>
        public override void SetUp(UpgradeConfig config)
        {
            base.SetUp(config);

            _nameText.text = config.Name;
            _descriptionText.text = config.Description;
            _levelText.text = UpgradeData.GetUpgradeData(config).Level + 1 + "/" + config.MaxLevel;
        }

        protected override void OnItemPurchaseSuccess(PurchaseMethod<UpgradeConfig> purchaseMethod)
        {
            // The level is raised first, so the analytics event, the configs and the redrawn items
            // all see the new level.
            UpgradeData.Upgrade(Item);
            // Sends the count of bought levels, for example 1 after the first purchase.
            AnalyticsManager.Instance.SendEventBuyUpgrade(Item.Name, UpgradeData.GetUpgradeData(Item).Level + 1);
            AircraftController.Instance.UpdateConfigs();
            // Redraws all upgrade items, this one included, with their new level and price.
            Window.Get<UpgradesWindow>().UpdateUpgradeItems();
        }
    }
}
