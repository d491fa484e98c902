using System;
using System.Collections;
using System.Numerics;
using AircraftEnums;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using SwiftMerger;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace GalaxyMerge.Behaviours
{
    /// <summary>
    /// An aircraft on the merge board or in the fight. Each prefab is one aircraft level; instances
    /// come from AircraftController's pool. A boxed aircraft has its box object shown; it cannot
    /// merge or fight until a tap opens the box. A fighting aircraft flies to its place in the
    /// formation and fires a projectile a second at the first enemy, dealing a second's damage.
    /// </summary>
    public class AircraftBehaviour : MonoBehaviour, IMergeItem
    {
        [SerializeField] private int _level;
        [SerializeField] private Sprite _smallSprite;
        [SerializeField] private Sprite _bigSprite;
        [SerializeField] private Transform _ghost;
        [SerializeField] private GameObject _box;
        [SerializeField] private float _mergeAnimationTime = 0.2f;
        [SerializeField] private float _flightSpeed = 10f;
        [SerializeField] private string _projectileId = "bullet";

        private Transform _cachedTransform;
        private float _fireTime;
        private bool _isDragging;
        private bool _isMerging;

        public event Action OnBoxOpened;

        public int Level => _level;

        /// <summary>
        /// Looked up on every access, by _level.
        /// </summary>
        public AircraftConfig Config => AircraftConfigManager.Instance.GetByLevel(_level);

        public AircraftAction CurrentAction
        {
            get
            {
                if (_isDragging)
                {
                    return AircraftAction.Dragging;
                }

                if (IsActivated)
                {
                    return AircraftAction.Fighting;
                }

                return BoxIsActive() ? AircraftAction.InBox : AircraftAction.None;
            }
        }

        public Sprite SmallSprite => _smallSprite;

        public Sprite BigSprite => _bigSprite;

        public Transform CachedTransform
        {
            get
            {
                // Caches the transform on first use, and fetches it again if the cached one reads
                // as null.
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
        /// The place in the formation, relative to the formation's CameraAnchor.
        /// </summary>
        public Vector3 FormationPosition { get; set; }

        /// <summary>
        /// Damage per second of an aircraft whose config gives dps: the Damage upgrade adds its
        /// share (0.5 adds half), then the damage booster multiplies.
        /// </summary>
        public static BigInteger GetDPS(BigInteger dps)
        {
            // For example, dps 100 with an upgrade multiplier of 0.5 gives 100 + 50 = 150, and a
            // booster of 2 makes that 300.
            var upgrade = UpgradeData.GetCurrentMultiplier(UpgradeConfigManager.Instance.GetByType(UpgradeType.Damage));
            return (dps + dps.MultiplyByFloat(upgrade)) * DamageBoosterManager.Instance.CurrentMultiplier;
        }

        private void Update()
        {
            if (!IsActivated)
            {
                return;
            }

            // Moves at most _flightSpeed * deltaTime a frame toward FormationPosition, in the
            // parent's space: 10 units/s at 60 fps is about 0.17 a frame.
            CachedTransform.localPosition = Vector3.MoveTowards(CachedTransform.localPosition, FormationPosition, _flightSpeed * Time.deltaTime);
            _fireTime += Time.deltaTime;
            var enemies = EnemyController.Instance.ActiveEnemies;
            if (_fireTime < 1f || enemies.Count == 0)
            {
                // With no enemy, the timer stops at one second. The first shot then goes at once
                // when an enemy appears, but no backlog of shots builds up.
                _fireTime = Mathf.Min(_fireTime, 1f);
                return;
            }

            // Subtracting keeps the remainder: at 1.02 it fires and 0.02 carries over, so the rate
            // stays at one shot a second at any frame rate, and at most one shot a frame.
            _fireTime -= 1f;
            var projectile = ProjectileController.Instance.PickProjectile(ProjectileConfigManager.Instance.GetById(_projectileId));
            // Always aims at the first active enemy. One shot a second carries one second's
            // damage.
            projectile.Launch(CachedTransform.position, enemies[0], GetDPS(Config.DPS.GetValue()));
        }

        public bool BoxIsActive()
        {
            // Uses activeSelf, so the box counts as shown even while the aircraft's own object is
            // inactive.
            return _box.activeSelf;
        }

        public void SetBoxActive(bool active)
        {
            _box.SetActive(active);
        }

        /// <summary>
        /// Opens the box, if there is one, and raises OnBoxOpened.
        /// </summary>
        public void OpenBox()
        {
            if (!BoxIsActive())
            {
                return;
            }

            _box.SetActive(false);
            // Raised only when a box was actually shown, and after it has been hidden.
            OnBoxOpened?.Invoke();
        }

        public void ChangeSortingOrder(bool value)
        {
        }

        /// <summary>
        /// Clears the board state and deactivates the aircraft so that the pool hands it out again.
        /// </summary>
        public void ReturnToPool()
        {
            // Deactivating the object also stops a running MergeAnimation coroutine, so the scale
            // must be reset here.
            FinishMergeAnimation();
            _isDragging = false;
            IsActivated = false;
            // A pooled aircraft always comes out unboxed and idle.
            _box.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The aircraft grows from half its size; it cannot merge meanwhile.
        /// </summary>
        public void StartMergeAnimation()
        {
            _isMerging = true;
            // The object must be active, because Unity does not start coroutines on an inactive
            // object.
            StartCoroutine(MergeAnimation());
        }

        private IEnumerator MergeAnimation()
        {
            // At 60 fps the default 0.2 s is about 12 frames. A time of 0 or less skips the loop,
            // so there is never a division by zero.
            for (var time = 0f; time < _mergeAnimationTime; time += Time.deltaTime)
            {
                // Lerp clamps its fraction, so the scale stays between one half and one.
                CachedTransform.localScale = Vector3.Lerp(Vector3.one / 2f, Vector3.one, time / _mergeAnimationTime);
                yield return null;
            }

            FinishMergeAnimation();
        }

        public void FinishMergeAnimation()
        {
            _isMerging = false;
            CachedTransform.localScale = Vector3.one;
        }

        /// <summary>
        /// False while boxed, during the merge animation and at the last level.
        /// </summary>
        public bool ReadyToBeMerged()
        {
            // An aircraft at GlobalConfigManager.Main.MaxLevel never merges further.
            return !BoxIsActive() && !_isMerging && _level < GlobalConfigManager.Main.MaxLevel;
        }

        public void OnStartDragging()
        {
            _isDragging = true;
        }

        public void OnStopDragging()
        {
            _isDragging = false;
        }

        public void ProcessDragging(Vector3 pos, Transform container)
        {
            // Sets the world position; the container is not used.
            CachedTransform.position = pos;
        }
    }
}
