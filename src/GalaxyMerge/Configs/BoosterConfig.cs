using System;

namespace GalaxyMerge.Configs
{
    /// <summary>
    /// A flying booster: what it improves, by how much and for how many seconds.
    /// </summary>
    [Serializable]
    public class BoosterConfig : Config
    {
        public BoosterType BoosterType;

        public float Value;

        /// <summary>
        /// Seconds, counted from the booster's ActivationTime.
        /// </summary>
        public float Duration;
    }
}
