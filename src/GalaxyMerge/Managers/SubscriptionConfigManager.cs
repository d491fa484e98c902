/*
 * ScriptableObject singleton holding SubscriptionConfig rows parsed from a sheet with the shared
 * custom parsers and loaded from a resources folder named after the asset.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/SubscriptionConfigManager", fileName = "SubscriptionConfigManager")]
    public class SubscriptionConfigManager : SheetDictionarySingleton<SubscriptionConfig, SubscriptionConfigManager>
    {
        public override void OnItemsDownloaded(List<SubscriptionConfig> items)
        {
        }
        
        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// For an asset named SubscriptionConfigManager this is
        /// "Configs/SubscriptionConfigManager".
        /// </summary>
        protected override string ResourcesFolder => "Configs/" + (name);
    }
}
