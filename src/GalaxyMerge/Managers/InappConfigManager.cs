/*
 * Gives the in-app purchase rows as a sheet-backed asset, loaded in AssetManager's order.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/InappConfigManager", fileName = "InappConfigManager")]
    public class InappConfigManager : SheetDictionarySingleton<InappConfig, InappConfigManager>
    {
        public override void OnItemsDownloaded(List<InappConfig> items)
        {
        }

        /// <summary>
        /// Shares one parser set with every other config manager, so a change to CustomParsers
        /// reaches them all.
        /// </summary>
        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
