using System;
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Spawns the flying booster drop every BoosterSpawnFrequency seconds while CanSpawnBooster is
    /// set and keeps the activated boosters until their time runs out.
    /// </summary>
    public class BoosterController : SingletonBehaviour<BoosterController>, IGlobalControllerListener
    {
        [SerializeField] private int _updateOrder = 60;
        [SerializeField] private GameObject _drop;
        /// <summary>
        /// World positions; by default the drop crosses from left to right at height 3.
        /// </summary>
        [SerializeField] private Vector3 _flightStart = new Vector3(-4f, 3f, 0f);
        [SerializeField] private Vector3 _flightEnd = new Vector3(4f, 3f, 0f);

        private readonly List<Booster> _boosters = new List<Booster>();
        private BoosterConfig _dropConfig;
        /// <summary>
        /// Seconds since the drop appeared; it drives the Lerp in Fly.
        /// </summary>
        private float _flightTime;

        public event Action OnBoosterSpawn;
        public event Action<List<Booster>> OnBoostersUpdated;

        public int UpdateOrder => _updateOrder;

        public bool CanSpawnBooster { get; set; } = true;

        /// <summary>
        /// Holds the flying drop in place while set.
        /// </summary>
        public bool StopBooster { get; set; }

        public GameObject Drop => _drop;

        /// <summary>
        /// Brings back the boosters saved as active; those that ran out meanwhile expire on the
        /// first update.
        /// </summary>
        public void Init(GlobalController controller)
        {
            _drop.SetActive(false);

            foreach (var config in BoosterConfigManager.Instance.Items)
            {
                var state = BoosterData.GetBoosterState(config);
                if (state != null)
                {
                    _boosters.Add(new Booster(config, DateTime.Parse(state.ActivationTime)));
                }
            }
        }

        public void Prepare()
        {
        }

        public void DoUpdate()
        {
            // Expiry runs every frame, before the drop logic, so active boosters are current for
            // the rest of the frame.
            RemoveExpiredBoosters();

            // Only one drop at a time: no spawn while one flies, and the spawn clock counts from
            // the last spawn.
            if (_drop.activeSelf)
            {
                Fly();
            }
            else if (CanSpawnBooster &&
                     BoosterData.GetSecondsSince(BoosterData.Data.LastSpawnTime) >= GlobalConfigManager.Main.BoosterSpawnFrequency)
            {
                SpawnDrop();
            }
        }

        public void SaveProfile()
        {
            BoosterData.Save();
        }

        /// <summary>
        /// A tap on the flying drop: it disappears and BoosterWindow offers its booster.
        /// </summary>
        public void OnDropClick()
        {
            _drop.SetActive(false);
            Window.Get<BoosterWindow>().Show(_dropConfig);
        }

        /// <summary>
        /// Starts the booster now and saves it; one of the same config that is still running
        /// starts again.
        /// </summary>
        public void ActivateBooster(BoosterConfig config)
        {
            // Removing first keeps one booster per config, so a repeat restarts the timer instead
            // of stacking.
            RemoveBooster(config);

            var booster = new Booster(config, DateTime.Now);
            _boosters.Add(booster);
            BoosterData.ActivateBooster(booster);
            AnalyticsManager.Instance.SendEventBooster(config.Id);
            // Listeners receive the live list, not a copy.
            OnBoostersUpdated?.Invoke(_boosters);
        }

        /// <summary>
        /// The boosters of this type whose time has not run out.
        /// </summary>
        public List<Booster> GetActiveBoosters(BoosterType type)
        {
            return _boosters.FindAll(booster => booster.Config.BoosterType == type && IsRunning(booster));
        }

        private static bool IsRunning(Booster booster)
        {
            // E.g. with a Duration of 60, a booster activated 59.5 s ago is running and one
            // activated 60 s ago is not.
            return (DateTime.Now - booster.ActivationTime).TotalSeconds < booster.Config.Duration;
        }

        private void RemoveBooster(BoosterConfig config)
        {
            // Configs are matched by reference; the saved state goes as well, so the profile
            // agrees with the list.
            _boosters.RemoveAll(booster => booster.Config == config);
            BoosterData.Data.ActiveBoosters.Remove(BoosterData.GetBoosterState(config));
        }

        private void RemoveExpiredBoosters()
        {
            var expired = _boosters.FindAll(booster => !IsRunning(booster));
            if (expired.Count == 0)
            {
                return;
            }

            foreach (var booster in expired)
            {
                RemoveBooster(booster.Config);
            }

            // Fired only when something expired, not every frame.
            OnBoostersUpdated?.Invoke(_boosters);
        }

        private void SpawnDrop()
        {
            // The booster is chosen at spawn and kept for the click.
            _dropConfig = BoosterConfigManager.Instance.Items.Random();
            _flightTime = 0f;
            _drop.transform.position = _flightStart;
            _drop.SetActive(true);

            // Saved as text in local time; the next spawn waits BoosterSpawnFrequency seconds from
            // here.
            BoosterData.Data.LastSpawnTime = DateTime.Now.ToString();
            OnBoosterSpawn?.Invoke();
        }

        /// <summary>
        /// Moves the drop from the flight start to its end in BoosterFloatingDuration seconds,
        /// then hides it.
        /// </summary>
        private void Fly()
        {
            // A held drop also keeps its flight time, so it resumes where it stopped.
            if (StopBooster)
            {
                return;
            }

            _flightTime += Time.deltaTime;
            // Lerp clamps the ratio to 0..1: with a 5 s duration the drop is halfway at 2.5 s and
            // at the end from 5 s.
            _drop.transform.position = Vector3.Lerp(_flightStart, _flightEnd, _flightTime / GlobalConfigManager.Main.BoosterFloatingDuration);

            if (_flightTime >= GlobalConfigManager.Main.BoosterFloatingDuration)
            {
                _drop.SetActive(false);
            }
        }
    }
}
