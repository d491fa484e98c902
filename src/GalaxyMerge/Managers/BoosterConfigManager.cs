/*
 * Gives the booster rows as a sheet-backed asset, loaded in AssetManager's list using the custom
 * parsers every config manager shares.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/BoosterConfigManager", fileName = "BoosterConfigManager")]
    public class BoosterConfigManager : SheetDictionarySingleton<BoosterConfig, BoosterConfigManager>
    {
        public override void OnItemsDownloaded(List<BoosterConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// The folder is built from the asset's name, so renaming the asset changes the path looked
        /// up.
        /// </summary>
        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
