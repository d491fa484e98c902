using System;

namespace GalaxyMerge.Configs
{
    /// <summary>
    /// A box that an aircraft arrives in; only its Id is used.
    /// </summary>
    [Serializable]
    public class BoxConfig : Config
    {
    }
}
