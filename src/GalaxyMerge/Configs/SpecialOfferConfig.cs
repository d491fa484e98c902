/*
 * Contents of one special offer: gems, a gold multiplier with a minimum, a discount, upgrade
 * levels, extra slots and boxes.
 */
namespace GalaxyMerge.Configs
{
    using System;
    using UnityEngine;

    [Serializable]
    public class SpecialOfferConfig : Config
    {
        public string Name;

        public int Gems;

        public float GoldMultiplier;

        public int MinimumGold;

        public float Discount;

        public int UpgradesUp;

        public int ExtraSlots;

        public int Boxes;
    }
}
