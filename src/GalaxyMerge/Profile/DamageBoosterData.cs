/*
 * Keeps the damage booster duration as a profile section, starting at zero.
 */
using System;

namespace GalaxyMerge.Profile
{
    public class DamageBoosterData : ProfileNode<DamageBoosterData.DamageBoosterDataContainer, DamageBoosterData>
    {
        [Serializable]
        public class DamageBoosterDataContainer
        {
            public float Duration;
        }

        public override DamageBoosterDataContainer GetDefaultData()
        {
            return new DamageBoosterDataContainer
            {
                Duration = 0f
            };
        }
    }
}
