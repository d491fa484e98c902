/*
 * Defines one upgrade type: a big-integer base price and gold price multiplier, display text and
 * icon, a level cap, a float range, plus Prices and Multipliers arrays.
 */
using System;
using GalaxyMerge.Model;
using GalaxyMerge.Utils;
using UnityEngine;

namespace GalaxyMerge.Configs
{
    [Serializable]
    public class UpgradeConfig : Config
    {
        public UpgradeType UpgradeType;

        public SerializedBigInteger BasePrice;
        
        public SerializedBigInteger GoldPriceMultiplier;

        public string Name;

        public string Description;

        public Sprite Icon;

        public int MaxLevel;

        public FloatRange MultiplierRange;

        public SerializedBigInteger[] Prices;

        public float[] Multipliers;
    }
}
