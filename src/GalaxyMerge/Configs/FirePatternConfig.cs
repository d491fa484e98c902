/*
 * Config subtype for fire patterns that adds no fields of its own.
 */
namespace GalaxyMerge.Configs
{
    using System;

    [Serializable]
    public class FirePatternConfig : Config
    {    
    }
}
