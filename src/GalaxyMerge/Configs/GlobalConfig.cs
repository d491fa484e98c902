/*
 * Game-wide tuning values kept in one config entry, covering waves, crits, offline earnings,
 * boosters, prices and starting currency. The field initializers apply only when an instance is
 * newly constructed. Values written into the fields later, for example by Unity deserialization,
 * replace them.
 */
namespace GalaxyMerge.Configs
{
    using System;
    using GalaxyMerge.Model;
    using UnityEngine;

    [Serializable]
    public class GlobalConfig : Config
    {
        public float BossCooldown = 30;

        public float WaveStartDelay = 3;

        public float WaveMultiplier = 2.25f;

        public float WaveMultiplierX = 4.5f;

        public float MaxCritChanceValue = 1.0f;

        public float MaxCritAmountValue = 10.0f;

        public bool ProVersion = false;

        public int AircraftForAdCooldown = 5;

        public float FreeDropFrequency = 25;

        public int OfflineEarningsGemDoublePrice = 2;

        public int OfflineEarningsGemDoubleMultiplier = 3;

        /// <summary>
        /// This delay is named in minutes, while OfflineEarningsMaxHours below is named in hours.
        /// </summary>
        public int OfflineEarningsDelayMinutes = 60;

        public int OfflineEarningsMaxHours = 4;

        public float OfflineEarningsMultiplier = 0.5f;

        public int FreeUpgradeGemPrice = 2;

        public int FreeUpgradeFrequency = 2;

        public int FreeUpgradeLevelsAmount = 2;

        public float DamageBoosterAdTime = 30;

        public float DamageBoosterGemTime = 120;

        public float DamageBoosterMultiplyTime = 120;

        public int DamageBoosterGemPrice = 3;

        public int AdditionalAircraftGemPrice = 1;

        public float AircraftSellingPercentage = 0.2f;

        /// <summary>
        /// StartGold, StartGems and ReturnAircraftToHangarSprite have no initializer, so they start
        /// at their type's default value.
        /// </summary>
        public SerializedBigInteger StartGold;

        public SerializedBigInteger StartGems;

        public float BoosterFloatingDuration = 5;

        public float BoosterSpawnFrequency = 60;

        public int MaxLevel = 15;

        public int ShopOpensToShowInterstitial = 3;

        public float TutorBossHP = 30f;

        public int Version = 0;

        public float ApplicationVersion = 0;

        public Sprite ReturnAircraftToHangarSprite;
    }
}
