/*
 * The timewarp shop, a full ShopWindow that lists the items from TimewarpConfigManager.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;

namespace GalaxyMerge.View.UI
{
    public class TimewarpShopWindowPanel : ShopWindow<TimewarpConfig, TimewarpShopItem>
    {
        protected override System.Type GetWindowType()
        {
            return typeof (TimewarpShopWindowPanel);
        }

        protected override List<TimewarpConfig> GetConfigs()
        {
            return TimewarpConfigManager.Instance.Items;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // After the base class rebuilds the list, the first ScrollRect found among the
            // children scrolls back to the top. A value of 1 is the top.
            GetComponentInChildren<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1f;
        }
    }
}
