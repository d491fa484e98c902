using System.Numerics;
using GalaxyMerge.Controllers;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace GalaxyMerge.Behaviours
{
    /// <summary>
    /// A pooled projectile, moved by ProjectileController every physics step while active. It flies
    /// at its enemy and deals its damage on the hit.
    /// </summary>
    public class ProjectileBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Units per second.
        /// </summary>
        [SerializeField] private float _speed = 15f;

        private EnemyBehaviour _target;
        private BigInteger _damage;

        public void Launch(Vector3 position, EnemyBehaviour target, BigInteger damage)
        {
            transform.position = position;
            _target = target;
            _damage = damage;
        }

        /// <summary>
        /// A target gone before the hit is replaced by the first enemy left; with none left the
        /// projectile leaves without a hit.
        /// </summary>
        public void Process()
        {
            // A dead enemy is deactivated by EnemyController.RemoveEnemy, so activeSelf tells
            // whether the target is still in the fight.
            if (!_target.gameObject.activeSelf)
            {
                var enemies = EnemyController.Instance.ActiveEnemies;
                if (enemies.Count == 0)
                {
                    ProjectileController.Instance.DestroyProjectile(this);
                    return;
                }

                // Takes the first entry of ActiveEnemies as the new target.
                _target = enemies[0];
            }

            // Distance for this step, e.g. 15 units per second over 0.02 s gives 0.3 units.
            var step = _speed * Time.deltaTime;
            var target = _target.transform.position;
            // The hit lands in the step that would reach the target, not when the positions meet
            // exactly.
            if (Vector3.Distance(transform.position, target) > step)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, step);
                return;
            }

            ProjectileController.Instance.DestroyProjectile(this);
            _target.TakeDamage(_damage);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        /// <summary>
        /// Deactivates the projectile so that the pool hands it out again.
        /// </summary>
        public void ReturnToPool()
        {
            gameObject.SetActive(false);
        }
    }
}
