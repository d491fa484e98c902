using System;
using GalaxyMerge.Configs;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// A booster activated at ActivationTime; it runs for Config.Duration seconds.
    /// </summary>
    public class Booster
    {
        public BoosterConfig Config { get; }

        /// <summary>
        /// Local clock time; the booster runs while less than Duration seconds have passed since
        /// it.
        /// </summary>
        public DateTime ActivationTime { get; }

        public float Value => Config.Value;

        public Booster(BoosterConfig config, DateTime activationTime)
        {
            Config = config;
            ActivationTime = activationTime;
        }
    }
}
