using System;
using GalaxyMerge.Controllers;
using GalaxyMerge.Profile;
using UnityEngine;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Counts the damage booster time down and gives the damage multiplier it grants. The time is
    /// kept in DamageBoosterData.
    /// </summary>
    public class DamageBoosterManager : SingletonBehaviour<DamageBoosterManager>, IGlobalControllerListener
    {
        [SerializeField] private int _updateOrder = 60;

        private float _currentTime;

        public event Action OnDamageBoosterTimeChange;

        public int UpdateOrder => _updateOrder;

        /// <summary>
        /// Seconds left, never below zero. Every change raises OnDamageBoosterTimeChange.
        /// </summary>
        public float CurrentTime
        {
            get => _currentTime;
            set
            {
                // Negative values clamp to 0, and the event fires even when the value did not
                // change.
                _currentTime = value < 0 ? 0 : value;
                OnDamageBoosterTimeChange?.Invoke();
            }
        }

        /// <summary>
        /// 1 without booster time, 2 below DamageBoosterMultiplyTime seconds, 3 from there on;
        /// one more while subscribed.
        /// </summary>
        public int CurrentMultiplier
        {
            get
            {
                if (_currentTime <= 0)
                {
                    return 1;
                }

                // With DamageBoosterMultiplyTime 60: 30 seconds left gives 2, 90 gives 3, and 90
                // while subscribed gives 4.
                int multiplier = _currentTime < GlobalConfigManager.Main.DamageBoosterMultiplyTime ? 2 : 3;
                if (GlobalData.IsSubscribed())
                {
                    multiplier++;
                }

                return multiplier;
            }
        }

        public void Init(GlobalController controller)
        {
            // Set on the field, so no event fires here; Prepare raises it once instead.
            _currentTime = DamageBoosterData.Data.Duration;
        }

        public void Prepare()
        {
            OnDamageBoosterTimeChange?.Invoke();
        }

        public void DoUpdate()
        {
            // Once at 0 the setter is no longer called, so the event stops firing every frame.
            if (_currentTime > 0)
            {
                CurrentTime -= Time.deltaTime;
            }
        }

        public void SaveProfile()
        {
            // Time only runs down in DoUpdate, so saved time does not shrink while the game is
            // closed.
            DamageBoosterData.Data.Duration = _currentTime;
            DamageBoosterData.Save();
        }
    }
}
