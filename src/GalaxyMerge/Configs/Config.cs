using System;
using SwiftGoogleSheetParser;

namespace GalaxyMerge.Configs
{
    /// <summary>
    /// Base of the config rows: the Id column is the row's key.
    /// </summary>
    [Serializable]
    public abstract class Config : IUniqueItem
    {
        /// <summary>
        /// Key of the row; boxes are found by it, e.g. "GoldBox".
        /// </summary>
        public string Id;

        public string UniqueId
        {
            get { return Id; }
        }
    }
}
