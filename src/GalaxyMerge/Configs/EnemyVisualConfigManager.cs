/*
 * Sheet-backed manager for EnemyVisualConfig entries. Like the other managers here, it returns
 * CustomParsers.Parsers and builds its folder from the asset's name.
 */
using System.Collections.Generic;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Configs
{
	[CreateAssetMenu(menuName = "Configs/EnemyVisualConfigLoader", fileName = "EnemyVisualConfigManager")]
    public class EnemyVisualConfigManager : SheetDictionarySingleton<EnemyVisualConfig, EnemyVisualConfigManager>
    {
        public override void OnItemsDownloaded(List<EnemyVisualConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return Utils.CustomParsers.Parsers;
        }

        /// <summary>
        /// An asset named EnemyVisualConfigManager gives Configs/EnemyVisualConfigManager, and
        /// renaming the asset changes this path.
        /// </summary>
        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
