using System;
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Profile;
using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Spawns the flying booster drop while CanSpawnBooster is set and keeps the activated
    /// boosters.
    /// </summary>
    public class BoosterController : SingletonBehaviour<BoosterController>
    {
        [SerializeField] private GameObject _drop;

        private readonly List<Booster> _boosters = new List<Booster>();

        public event Action OnBoosterSpawn;
        public event Action<List<Booster>> OnBoostersUpdated;

        public bool CanSpawnBooster { get; set; } = true;

        /// <summary>
        /// Holds the flying drop in place while set.
        /// </summary>
        public bool StopBooster { get; set; }

        public GameObject Drop => _drop;

        /// <summary>
        /// Starts the booster now and saves it.
        /// </summary>
        public void ActivateBooster(BoosterConfig config)
        {
            var booster = new Booster(config, DateTime.Now);
            _boosters.Add(booster);
            BoosterData.ActivateBooster(booster);
            OnBoostersUpdated?.Invoke(_boosters);
        }

        /// <summary>
        /// The boosters of this type whose time has not run out.
        /// </summary>
        public List<Booster> GetActiveBoosters(BoosterType type)
        {
            var now = DateTime.Now;
            return _boosters.FindAll(booster => booster.Config.BoosterType == type
                && (now - booster.ActivationTime).TotalSeconds < booster.Config.Duration);
        }
    }
}
