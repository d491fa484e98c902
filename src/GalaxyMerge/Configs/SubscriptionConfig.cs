/*
 * Contents of one subscription entry: gems, a damage multiplier, a discount and extra slots.
 */
namespace GalaxyMerge.Configs
{
    using System;
    using UnityEngine;

    [Serializable]
    public class SubscriptionConfig : Config
    {
        public string Name;

        public int Gems;

        public float DamageMultiplyer;

        public float Discount;

        public int ExtraSlots;
    }
}
