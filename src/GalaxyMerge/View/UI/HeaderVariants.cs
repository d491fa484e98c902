using System;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Header picture of the special offer window for the offer with the product id ID.
    /// </summary>
    [Serializable]
    public struct HeaderVariants
    {
        /// <summary>
        /// A store product id, compared with the offer's id.
        /// </summary>
        public string ID;
        public Sprite HeaderImage;
    }
}
