/*
 * Stores the player's placed aircraft and, for each aircraft level, how many times its gold price
 * has been raised, and turns that count into a current gold price. GetAircraftPriceData finds a
 * level's price record, creating one through UpgradeAircraftPrice when it is missing, and
 * GetCurrentGoldPrice builds on that record. None of these methods calls Save, so the changes they
 * make to Data are persisted by the callers.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using SwiftGoogleSheetParser;
using SwiftMerger;
using UnityEngine;

namespace GalaxyMerge.Profile
{
    [Serializable]
    public class AircraftDataContainer
    {
        public int Level = 1;
        public List<AircraftState> AircraftStates;
        public List<AircraftPriceData> AircraftPrices;
    }

    [Serializable]
    public class AircraftState
    {
        public int Level;
        public SlotInfo Slot;
        public bool IsFighting;
        public int Order = 0;
    }

    [Serializable]
    public class AircraftPriceData
    {
        public int AircraftLevel;
        public int CurrentUpgradeLevel;
    }

    public class AircraftData : ProfileNode<AircraftDataContainer, AircraftData>
    {
        public override AircraftDataContainer GetDefaultData()
        {
            return new AircraftDataContainer
            {
                AircraftStates = new List<AircraftState>(),
                AircraftPrices = new List<AircraftPriceData>()
            };
        }

        /// <summary>
        /// The first call for a level only creates its record at count 0. Each later call raises
        /// the count by one, so the price grows from the second call on.
        /// </summary>
        public static void UpgradeAircraftPrice(AircraftConfig config)
        {
            var foundAircraftPrice = Data.AircraftPrices.Find(u => u.AircraftLevel == config.Level);

            if (foundAircraftPrice == null)
            {
                foundAircraftPrice = new AircraftPriceData
                {
                    AircraftLevel = config.Level,
                    CurrentUpgradeLevel = 0
                };
                Data.AircraftPrices.Add(foundAircraftPrice);
            }
            else
            {
                foundAircraftPrice.CurrentUpgradeLevel++;
            }
        }

        /// <summary>
        /// The price is GoldPrice scaled by PriceMultiplier to the power of the upgrade count. The
        /// upgrade discount and each active discount booster are then subtracted, each as a
        /// fraction of that undiscounted price. The result is scaled by one minus
        /// GlobalData.GetDiscount and kept at 1 or more. Example: GoldPrice 100, multiplier 1.5 and
        /// count 2 give 225; a 0.1 upgrade discount and one 0.2 booster remove about 22 and 45,
        /// leaving about 158; a 0.25 global discount then leaves about 118.
        /// </summary>
        public static BigInteger GetCurrentGoldPrice(AircraftConfig config)
        {
            var discount = UpgradeData.GetCurrentMultiplier(UpgradeConfigManager.Instance
                .GetByType(UpgradeType.AircraftGoldDiscount));
            // Creates the record at count 0 if this level has none yet.
            var data = GetAircraftPriceData(config.Level);
            var upgradePrice = config.GoldPrice.GetValue().MultiplyByFloat(Mathf.Pow(config.PriceMultiplier, data.CurrentUpgradeLevel));
            BigInteger price = upgradePrice;

            // Only the upgraded case returns 1 early when the scaled price is 0. Both branches
            // otherwise apply the same subtractions and the same floor.
            if (data.CurrentUpgradeLevel != 0)
            {
                if (price == 0)
                {
                    return 1;
                }
                
                price -= upgradePrice.MultiplyByFloat(discount);
                
                var boosters = BoosterController.Instance
                    .GetActiveBoosters(BoosterType.AircraftGoldDiscount);
                foreach (var booster in boosters)
                {
                    price -= upgradePrice.MultiplyByFloat(booster.Value);
                }
                
                price = price.MultiplyByFloat(1f - GlobalData.GetDiscount());

                
                return BigInteger.Max(price, 1);
            }

            price -= upgradePrice.MultiplyByFloat(discount);
            var activeBoosters = BoosterController.Instance
                .GetActiveBoosters(BoosterType.AircraftGoldDiscount);
            foreach (var booster in activeBoosters)
            {
                price -= upgradePrice.MultiplyByFloat(booster.Value);
            }
            
            price = price.MultiplyByFloat(1f - GlobalData.GetDiscount());

            return BigInteger.Max(price, 1);
        }

        /// <summary>
        /// Returns the stored record for the level. If there is none, it creates one through
        /// UpgradeAircraftPrice and looks again. The second lookup finds the record only if the
        /// config fetched for the level has that same Level.
        /// </summary>
        public static AircraftPriceData GetAircraftPriceData(int level)
        {
            foreach (var data in Data.AircraftPrices)
            {
                if (data.AircraftLevel == level)
                {
                    return data;
                }
            }

            var config = AircraftConfigManager.Instance.GetByLevel(level);

            UpgradeAircraftPrice(config);
            
            return GetAircraftPriceData(level);
        }

        /// <summary>
        /// Appends a new state with Order left at 0. The caller gets the same instance that is kept
        /// in the list.
        /// </summary>
        public static AircraftState SaveNewAircraft(AircraftConfig config, SlotInfo slot, bool fighting)
        {
            var state = new AircraftState
            {
                Level = config.Level,
                Slot = slot,
                IsFighting = fighting
            };
            
            Data.AircraftStates.Add(state);

            return state;
        }
    }
}
