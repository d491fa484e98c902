/*
 * ScriptableObject singleton holding UpgradeConfig rows parsed from a sheet with the shared custom
 * parsers and loaded from a resources folder named after the asset, with a lookup by upgrade type.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/UpgradeConfigManager", fileName = "UpgradeConfigManager")]
    public class UpgradeConfigManager : SheetDictionarySingleton<UpgradeConfig, UpgradeConfigManager>
    {
        public override void OnItemsDownloaded(List<UpgradeConfig> items)
        {
        }
        
        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// Linear scan that returns the first config with a matching type, so later duplicates are
        /// ignored; returns null when no config matches.
        /// </summary>
        public UpgradeConfig GetByType(UpgradeType type)
        {
            foreach (var config in Items)
            {
                if (config.UpgradeType == type) return config;
            }
            
            return null;
        }

        /// <summary>
        /// For an asset named UpgradeConfigManager this is "Configs/UpgradeConfigManager".
        /// </summary>
        protected override string ResourcesFolder => "Configs/" + (name);
    }
}
