/*
 * Records each activated booster by config id and activation time text, plus the last spawn time.
 * ActivateBooster appends a record and saves the section; GetBoosterState looks a record up by id.
 */
using System;
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;

namespace GalaxyMerge.Profile
{
    public class BoosterData : ProfileNode<BoosterData.BoosterDataContainer, BoosterData>
    {
        [Serializable]
        public class BoosterDataContainer
        {
            /// <summary>
            /// Times are stored as DateTime.ToString text in local time and can be read back
            /// through GetSecondsSince.
            /// </summary>
            public string LastSpawnTime;
            public List<BoosterState> ActiveBoosters;
        }

        [Serializable]
        public class BoosterState
        {
            public string Id;
            public string ActivationTime;
        }

        public override BoosterDataContainer GetDefaultData()
        {
            return new BoosterDataContainer
            {
                ActiveBoosters = new List<BoosterState>(),
                LastSpawnTime = DateTime.Now.ToString(),
            };
        }

        /// <summary>
        /// Adds a record without checking for an existing one with the same id. Save stores it only
        /// past the tutorial-step gate in ProfileNode.
        /// </summary>
        public static void ActivateBooster(Booster booster)
        {
            var boosterState = new BoosterState
            {
                Id = booster.Config.Id,
                ActivationTime = booster.ActivationTime.ToString()
            };

            Data.ActiveBoosters.Add(boosterState);
            
            Save();
        }

        /// <summary>
        /// Returns the earliest record whose id matches, or null if none does.
        /// </summary>
        public static BoosterState GetBoosterState(BoosterConfig boosterConfig)
        {
            foreach (var item in Data.ActiveBoosters)
            {
                if (item.Id == boosterConfig.Id)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
