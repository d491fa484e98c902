using System;

namespace GalaxyMerge.Utils
{
    /// <summary>
    /// A pair of floats; in a sheet cell written "min;max".
    /// </summary>
    [Serializable]
    public class FloatRange
    {
        /// <summary>
        /// Min is the number before the ';' and Max the one after.
        /// </summary>
        public float Min;
        public float Max;
    }
}
