using System;
using TMPro;
using UnityEngine.UI;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// A purchase method's image or text that is dimmed when the item cannot be bought. StartAlpha
    /// keeps its original alpha.
    /// </summary>
    [Serializable]
    public class ElementWithAlpha
    {
        public Image Image;
        public TMP_Text Text;
        /// <summary>
        /// Set in the inspector; nothing here reads it from Image or Text.
        /// </summary>
        public float StartAlpha;
    }
}
