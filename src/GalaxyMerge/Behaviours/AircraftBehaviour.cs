using System;
using System.Numerics;
using AircraftEnums;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using SwiftMerger;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace GalaxyMerge.Behaviours
{
    /// <summary>
    /// An aircraft on the merge board or in the fight. Each prefab is one aircraft level; instances
    /// come from AircraftController's pool.
    /// </summary>
    public class AircraftBehaviour : MonoBehaviour, IMergeItem
    {
        [SerializeField] private int _level;
        [SerializeField] private Sprite _smallSprite;
        [SerializeField] private Sprite _bigSprite;
        [SerializeField] private Transform _ghost;

        private Transform _cachedTransform;
        private bool _boxIsActive;

        public event Action OnBoxOpened;

        public int Level => _level;

        public AircraftConfig Config => AircraftConfigManager.Instance.GetByLevel(_level);

        public AircraftAction CurrentAction { get; private set; } = AircraftAction.None;

        public Sprite SmallSprite => _smallSprite;

        public Sprite BigSprite => _bigSprite;

        public Transform CachedTransform
        {
            get
            {
                if (_cachedTransform == null)
                {
                    _cachedTransform = transform;
                }

                return _cachedTransform;
            }
        }

        public bool IsActivated { get; set; }

        public SlotInfo Slot { get; set; }

        public Transform Ghost => _ghost;

        public Transform Transform => CachedTransform;

        /// <summary>
        /// Damage per second of an aircraft whose config gives dps.
        /// </summary>
        public static BigInteger GetDPS(BigInteger dps)
        {
            return dps;
        }

        public bool BoxIsActive()
        {
            return _boxIsActive;
        }

        public void ChangeSortingOrder(bool value)
        {
        }

        /// <summary>
        /// Deactivates the aircraft so that the pool hands it out again.
        /// </summary>
        public void ReturnToPool()
        {
            gameObject.SetActive(false);
        }

        public void StartMergeAnimation()
        {
        }

        public void FinishMergeAnimation()
        {
        }

        public bool ReadyToBeMerged()
        {
            return !_boxIsActive;
        }

        public void OnStartDragging()
        {
        }

        public void OnStopDragging()
        {
        }

        public void ProcessDragging(Vector3 pos, Transform container)
        {
            CachedTransform.position = pos;
        }
    }
}
