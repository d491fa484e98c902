using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// The aircraft tab of UpgradesWindow: one item per aircraft level.
    /// </summary>
    public class AircraftShopWindowPanel : ShopWindowPanel<AircraftConfig, AircraftShopItem>
    {
        protected override List<AircraftConfig> GetConfigs()
        {
            // Every aircraft level the manager holds gets an item; nothing is filtered out.
            return AircraftConfigManager.Instance.Items;
        }
    }
}
