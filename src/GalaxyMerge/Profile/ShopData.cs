/*
 * Keeps the player's currencies, highest aircraft level and shop timers as a profile section. The
 * defaults are built from the aircraft and global configs.
 */
using System;
using System.Numerics;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Model;
using SwiftGoogleSheetParser;

namespace GalaxyMerge.Profile
{
    public class ShopData : ProfileNode<ShopData.ShopDataContainer, ShopData>
    {
        [Serializable]
        public class ShopDataContainer
        {
            public bool ResetProgress;
            public SerializedBigInteger Gold;
            public SerializedBigInteger Gems;
            public int HighestAircraftLevel;
            public string LastSessionTime;
            public string LastAircraftForAdWatchTime;
            public string LastFreeUpgradeTime;
        }

        public override ShopDataContainer GetDefaultData()
        {
            // Starting gold equals the level 1 aircraft's gold price. The two timers start one day
            // back, so GetSecondsSince on them first returns about 86400. LastSessionTime stays
            // null, which gives -1.
            return new ShopDataContainer
            {
                ResetProgress = false,
                Gold = new SerializedBigInteger(AircraftConfigManager.Instance.GetByLevel(1).GoldPrice.Value),
                Gems = new SerializedBigInteger(GlobalConfigManager.Main.StartGems.GetValue()),
                HighestAircraftLevel = 1,
                LastAircraftForAdWatchTime = (DateTime.Now - TimeSpan.FromDays(1)).ToString(),
                LastFreeUpgradeTime = (DateTime.Now - TimeSpan.FromDays(1)).ToString()
            };
        }
    }
}
