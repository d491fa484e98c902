/*
 * Sheet-backed manager for BoxConfig entries. It returns the shared custom parsers and builds its
 * storage folder from the asset's own name.
 */
namespace GalaxyMerge.Configs
{
    using System.Collections.Generic;
    using UnityEngine;
    using Utils;
    using SwiftGoogleSheetParser;

    [CreateAssetMenu(menuName = "Configs/BoxConfigManager", fileName = "BoxConfigManager")]
    public class BoxConfigManager : SheetDictionarySingleton<BoxConfig, BoxConfigManager>
    {
        public override void OnItemsDownloaded(List<BoxConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// The path comes from the asset's name, so an asset named BoxConfigManager yields
        /// Configs/BoxConfigManager, and renaming the asset changes the path.
        /// </summary>
        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
