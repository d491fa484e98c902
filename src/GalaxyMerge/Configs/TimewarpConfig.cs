/*
 * One timewarp option with a name, an integer price, a float Hours value and an icon.
 */
namespace GalaxyMerge.Configs
{
    using System;
    using UnityEngine;

    [Serializable]
	public class TimewarpConfig : Config
    {
        public string Name;

        public int Price;

        public float Hours;

        public Sprite Icon;
    }
}
