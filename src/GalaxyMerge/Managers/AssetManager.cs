using System;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Loads the configs and assets, then calls onLoaded. forceReload asks for fresh data instead
    /// of the stored data.
    /// </summary>
    public static class AssetManager
    {
        public static void LoadConfigsAndAssets(Action onLoaded, bool forceReload = false)
        {
            LoadingManager.StartLoading(onLoaded);
        }
    }
}
