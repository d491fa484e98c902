/*
 * Manual flight multipliers, which default to 1.5x damage and 2x fire rate.
 */
using System;

namespace GalaxyMerge.Configs
{
    [Serializable]
    public class ManualFlightConfig : Config
    {
        public float DamageMultiplier = 1.5f;
        public float FireRateMultiplier = 2f;
    }
}
