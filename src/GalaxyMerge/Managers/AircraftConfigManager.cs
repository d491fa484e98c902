/*
 * Holds the aircraft rows as a sheet-backed asset, loaded with the other config managers in
 * AssetManager's order, and finds a row by aircraft level.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/AircraftConfigManager", fileName = "AircraftConfigManager")]
    public class AircraftConfigManager : SheetDictionarySingleton<AircraftConfig, AircraftConfigManager>
    {
        public override void OnItemsDownloaded(List<AircraftConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// The row of the given aircraft level, or null when there is none.
        /// </summary>
        public AircraftConfig GetByLevel(int level)
        {
            // Scans Items in list order, so with two rows of the same level the first wins; a
            // missing level gives null, which callers must check.
            foreach (var config in Items)
            {
                if (config.Level == level) return config;
            }

            return null;
        }

        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
