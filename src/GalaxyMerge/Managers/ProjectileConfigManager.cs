/*
 * Gives the projectile rows as a sheet-backed asset loaded with the other config managers.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    [CreateAssetMenu(menuName = "Configs/ProjectileConfigManager", fileName = "ProjectileConfigManager")]
    public class ProjectileConfigManager : SheetDictionarySingleton<ProjectileConfig, ProjectileConfigManager>
    {
        /// <summary>
        /// Downloaded items get no extra handling here.
        /// </summary>
        public override void OnItemsDownloaded(List<ProjectileConfig> items)
        {
        }

        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// The folder is built from the asset's name, so renaming the asset changes the path looked
        /// up.
        /// </summary>
        protected override string ResourcesFolder => $"Configs/{name}";
    }
}
