/*
 * Gives the daily login rows as a sheet-backed asset loaded in AssetManager's order; downloaded
 * items get no extra handling here.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/DailyLoginConfigManager", fileName = "DailyLoginConfigManager")]
    public class DailyLoginConfigManager : SheetDictionarySingleton<DailyLoginConfig, DailyLoginConfigManager>
    {
        public override void OnItemsDownloaded(List<DailyLoginConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// Built from the asset's name, so renaming the asset changes the path looked up.
        /// </summary>
        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
