using System;
using GalaxyMerge.Model;

namespace GalaxyMerge.Configs
{
    /// <summary>
    /// One aircraft level. FreeAircraft is the level given away in free drops and
    /// SuggestedAircraft the level offered by the buy button while this is the highest level.
    /// </summary>
    [Serializable]
    public class AircraftConfig : Config
    {
        /// <summary>
        /// AircraftConfigManager.GetByLevel finds the config by this; merging two aircraft of this
        /// level gives Level + 1.
        /// </summary>
        public int Level;

        public SerializedBigInteger DPS;

        public SerializedBigInteger GoldPrice;

        /// <summary>
        /// The gold price grows by this factor with every purchase of this level.
        /// </summary>
        public float PriceMultiplier;

        public SerializedBigInteger GemPrice;

        /// <summary>
        /// FreeAircraft and SuggestedAircraft hold levels, not ids.
        /// </summary>
        public int FreeAircraft;

        public int SuggestedAircraft;
    }
}
