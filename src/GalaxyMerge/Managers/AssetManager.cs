using System;
using GalaxyMerge.Configs;
using SwiftGoogleSheetParser;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Loads the config managers from their shipped sheets, then calls onLoaded (through
    /// LoadingManager, which reports the progress).
    /// </summary>
    public static class AssetManager
    {
        /// <summary>
        /// The shipped sheets are the only data here, so forceReload changes nothing.
        /// </summary>
        public static void LoadConfigsAndAssets(Action onLoaded, bool forceReload = false)
        {
            // forceReload is not passed on, so every call runs the same load.
            LoadingManager.StartLoading(onLoaded);
        }

        /// <summary>
        /// Every config manager, in loading order.
        /// </summary>
        public static ILoadable[] GetConfigManagers()
        {
            // Only managers listed here are loaded. Each entry adds one step to the loading bar,
            // so the list length sets the progress increments.
            return new ILoadable[]
            {
                GlobalConfigManager.Instance,
                AircraftConfigManager.Instance,
                BoosterConfigManager.Instance,
                BoxConfigManager.Instance,
                DailyLoginConfigManager.Instance,
                EnemyConfigManager.Instance,
                EnemyVisualConfigManager.Instance,
                InappConfigManager.Instance,
                ProjectileConfigManager.Instance,
                SpecialOfferConfigManager.Instance,
                SubscriptionConfigManager.Instance,
                TimewarpConfigManager.Instance,
                UpgradeConfigManager.Instance,
                WaveConfigManager.Instance
            };
        }
    }
}
