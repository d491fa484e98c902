/*
 * Holds one daily login reward: the day, reward type, amount, reward id, description and two
 * prefab references.
 */
namespace GalaxyMerge.Configs
{
    using System;
    using UnityEngine;

    [Serializable]
    public class DailyLoginConfig : Config
    {
        public int Day;
        public RewardType RewardType;
        public float Amount;
        public string RewardId;
        public string Description;
        public GameObject Prefab;
        public GameObject PrefabWithEffect;
    }
}
