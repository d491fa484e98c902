/*
 * Sheet-backed manager for EnemyConfig entries. It uses the shared custom parsers and a folder
 * built from the asset's name.
 */
namespace GalaxyMerge.Configs
{
    using System.Collections.Generic;
    using UnityEngine;
    using Utils;
    using SwiftGoogleSheetParser;
    
    /// <summary>
    /// The menu entry reads EnemyConfigLoader, but new assets default to the name
    /// EnemyConfigManager, and ResourcesFolder uses that name.
    /// </summary>
    [CreateAssetMenu(menuName = "Configs/EnemyConfigLoader", fileName = "EnemyConfigManager")]
    public class EnemyConfigManager : SheetDictionarySingleton<EnemyConfig, EnemyConfigManager>
    {
        public override void OnItemsDownloaded(List<EnemyConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
