/*
 * The upgrades tab of the shop. It lists the items from UpgradeConfigManager and, after every
 * rebuild, refreshes the gold, gems, free-slot and full-hangar displays on the upgrades window.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class UpgradeShopWindowPanel : ShopWindowPanel<UpgradeConfig, UpgradeShopItem>
    {
        private UpgradesWindow _upgradesWindow;

        public override void Init()
        {
            base.Init();
            _upgradesWindow = Window.Get<UpgradesWindow>();
        }
        protected override List<UpgradeConfig> GetConfigs()
        {
            return UpgradeConfigManager.Instance.Items;
        }

        protected override void OnSetUpDone()
        {
            base.OnSetUpDone();

            // The field is still null if SetItems runs before Init, so the window is looked up
            // again here.
            if (_upgradesWindow == null)
            {
                _upgradesWindow = Window.Get<UpgradesWindow>();
            }

            _upgradesWindow.UpdateResourcesText();
        }
    }
}
