using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Shop entry of one aircraft level. A bought aircraft goes to a free board slot in a market
    /// box, or is first offered in FreeUpgradeWindow when FreeUpgradeFrequency minutes have
    /// passed since the last offer.
    /// </summary>
    public class AircraftShopItem : ShopItem<AircraftConfig>
    {
        /// <summary>
        /// A locked item's buttons cannot be pressed.
        /// </summary>
        public void SetLock(bool locked)
        {
            // Passing true includes inactive children, so the buttons of hidden purchase methods
            // are locked too.
            foreach (var button in GetComponentsInChildren<Button>(true))
            {
                button.interactable = !locked;
            }
        }

        protected override void OnItemPurchaseSuccess(PurchaseMethod<AircraftConfig> purchaseMethod)
        {
            // This is the level FreeUpgradeLevelsAmount above the bought one. For example, buying
            // level 3 with an amount of 2 offers level 5.
            var upgraded = AircraftConfigManager.Instance.GetByLevel(Item.Level + GlobalConfigManager.Main.FreeUpgradeLevelsAmount);
            // There is no offer when that level does not exist, is past MaxLevel, or comes within
            // FreeUpgradeFrequency minutes of the last offer. A frequency of 10 needs 600 seconds.
            if (upgraded != null && upgraded.Level <= GlobalConfigManager.Main.MaxLevel &&
                ShopData.GetSecondsSince(ShopData.Data.LastFreeUpgradeTime) >= GlobalConfigManager.Main.FreeUpgradeFrequency * 60)
            {
                // The time is stamped when the offer is shown, not when it is taken, so declining
                // still starts the wait.
                ShopData.Data.LastFreeUpgradeTime = DateTime.Now.ToString();
                Window.Get<FreeUpgradeWindow>().Show(Item, upgraded);
                // On this path the window takes over, and no aircraft is placed here.
                return;
            }

            AircraftController.Instance.AddAircraftToEmptySlot(Item, true, BoxConfigManager.Instance.GetById("MarketBox"), 1);
        }
    }
}
