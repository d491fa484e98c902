using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Shop entry of one aircraft level. A bought aircraft goes to a free board slot in a market
    /// box.
    /// </summary>
    public class AircraftShopItem : ShopItem<AircraftConfig>
    {
        /// <summary>
        /// A locked item's buttons cannot be pressed.
        /// </summary>
        public void SetLock(bool locked)
        {
            foreach (var button in GetComponentsInChildren<Button>(true))
            {
                button.interactable = !locked;
            }
        }

        protected override void OnItemPurchaseSuccess(PurchaseMethod<AircraftConfig> purchaseMethod)
        {
            AircraftController.Instance.AddAircraftToEmptySlot(Item, true, BoxConfigManager.Instance.GetById("MarketBox"), 1);
        }
    }
}
