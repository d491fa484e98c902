/*
 * ScriptableObject singleton holding TimewarpConfig rows parsed from a sheet with the shared
 * custom parsers and loaded from a resources folder named after the asset.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/TimewarpConfigManager", fileName = "TimewarpConfigManager")]
    public class TimewarpConfigManager : SheetDictionarySingleton<TimewarpConfig, TimewarpConfigManager>
    {
        public override void OnItemsDownloaded(List<TimewarpConfig> items)
        {
        }
        
        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// For an asset named TimewarpConfigManager this is "Configs/TimewarpConfigManager".
        /// </summary>
        protected override string ResourcesFolder => "Configs/" + (name);
    }
}
