/*
 * Sheet-backed manager for WaveConfig entries. It uses the shared custom parsers and a folder
 * built from the asset's name.
 */
using System.Collections.Generic;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Configs
{
	[CreateAssetMenu(menuName = "Configs/WaveConfigManager", fileName = "WaveConfigManager")]
    public class WaveConfigManager : SheetDictionarySingleton<WaveConfig, WaveConfigManager>
    {
        public override void OnItemsDownloaded(List<WaveConfig> items)
        {
            
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// An asset named WaveConfigManager resolves to Configs/WaveConfigManager.
        /// </summary>
        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
