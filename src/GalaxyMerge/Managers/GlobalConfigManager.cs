/*
 * Gives the global settings through the single-sheet base, not the dictionary one; AssetManager
 * loads it first, and other code reads it as GlobalConfigManager.Main.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/GlobalConfigManager", fileName = "GlobalConfigManager")]
    public class GlobalConfigManager : SheetSingleton<GlobalConfig, GlobalConfigManager>
    {
        public override void OnItemsDownloaded(List<GlobalConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// The path follows the asset's name, so renaming the asset moves it.
        /// </summary>
        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
