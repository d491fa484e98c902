/*
 * Keeps the total gold counter as a profile section. It starts at the configured start gold.
 */
using System;
using System.Numerics;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Model;
using SwiftGoogleSheetParser;

namespace GalaxyMerge.Profile
{
    public class TotalGoldData : ProfileNode<TotalGoldData.TotalGoldDataContainer, TotalGoldData>
    {
        [Serializable]
        public class TotalGoldDataContainer
        {
            public SerializedBigInteger TotalGold;
        }

        public override TotalGoldDataContainer GetDefaultData()
        {
            return new TotalGoldDataContainer
            {
                TotalGold = new SerializedBigInteger(GlobalConfigManager.Main.StartGold.GetValue())
            };
        }
    }
}
