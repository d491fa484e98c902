using System;
using System.Collections.Generic;
using GalaxyMerge.Configs;

namespace GalaxyMerge.Profile
{
    /// <summary>
    /// The bought level of each upgrade, kept by config Id. A level is -1 until the first
    /// purchase, then 0 up to MaxLevel - 1 (shown as Level + 1).
    /// </summary>
    public class UpgradeData : ProfileNode<UpgradeData.UpgradeDataContainer, UpgradeData>
    {
        [Serializable]
        public class UpgradeDataContainer
        {
            public List<UpgradeState> Upgrades;
        }

        [Serializable]
        public class UpgradeState
        {
            public string Id;
            /// <summary>
            /// -1 means not bought; the first Upgrade makes it 0.
            /// </summary>
            public int Level = -1;
        }

        public override UpgradeDataContainer GetDefaultData()
        {
            return new UpgradeDataContainer
            {
                Upgrades = new List<UpgradeState>()
            };
        }

        /// <summary>
        /// Creates the state at level -1 on first lookup.
        /// </summary>
        public static UpgradeState GetUpgradeData(UpgradeConfig config)
        {
            // Matched by Id; if Ids repeat, the first entry wins.
            var state = Data.Upgrades.Find(u => u.Id == config.Id);

            if (state == null)
            {
                state = new UpgradeState
                {
                    Id = config.Id
                };
                // Added without saving; only Upgrade saves.
                Data.Upgrades.Add(state);
            }

            return state;
        }

        /// <summary>
        /// Raises the level by one unless it is at the top already, then saves.
        /// </summary>
        public static void Upgrade(UpgradeConfig config)
        {
            var state = GetUpgradeData(config);

            // With MaxLevel 5, levels run 0 to 4. At 4 the level stays and the profile is still
            // saved.
            if (state.Level < config.MaxLevel - 1)
            {
                state.Level++;
            }

            Save();
        }

        /// <summary>
        /// The config's multiplier for the bought level, 0 while not bought.
        /// </summary>
        public static float GetCurrentMultiplier(UpgradeConfig config)
        {
            var level = GetUpgradeData(config).Level;

            // Multipliers needs at least MaxLevel entries; level 2 reads Multipliers[2].
            return level < 0 ? 0f : config.Multipliers[level];
        }
    }
}
