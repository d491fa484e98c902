/*
 * ScriptableObject singleton holding SpecialOfferConfig rows parsed from a sheet with the shared
 * custom parsers and loaded from a resources folder named after the asset.
 */
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Managers
{   
    [CreateAssetMenu(menuName = "Configs/SpecialOfferConfigManager", fileName = "SpecialOfferConfigManager")]
    public class SpecialOfferConfigManager : SheetDictionarySingleton<SpecialOfferConfig, SpecialOfferConfigManager>
    {
        public override void OnItemsDownloaded(List<SpecialOfferConfig> items)
        {
        }
        
        protected override ICustomStringParser[] GetCustomParsers()
        {
            return CustomParsers.Parsers;
        }

        /// <summary>
        /// For an asset named SpecialOfferConfigManager this is
        /// "Configs/SpecialOfferConfigManager".
        /// </summary>
        protected override string ResourcesFolder => "Configs/" + (name);
    }
}
