/*
 * Describes one in-app purchase offer. Price is stored as text, Value and Profit are numbers, and
 * Product holds an interface reference.
 */
namespace GalaxyMerge.Configs
{
    using System;
    using UnityEngine;
    using Swift.Purchaser;

    [Serializable]
    public class InappConfig : Config
    {
        public string Name;

        public string Price;

        public float Value;

        public float Profit;

        public int Popular;

        public Sprite Icon;

        public InappType InappType;

        public IProduct Product;
    }
}
