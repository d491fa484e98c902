using System;
using System.Collections.Generic;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Keeps the enemies on screen and reports each kill. Enemies come from the prefab of their
    /// EnemyVisualConfig and go back to a pool per enemy id when they leave.
    /// </summary>
    public class EnemyController : SingletonBehaviour<EnemyController>
    {
        /// <summary>
        /// The centre of the spawn line.
        /// </summary>
        [SerializeField] private Vector3 _spawnPoint = new Vector3(0f, 5f, 0f);
        [SerializeField] private float _spawnWidth = 5f;

        /// <summary>
        /// Keyed by enemy id; inactive instances stay here to be reused.
        /// </summary>
        private readonly Dictionary<string, List<EnemyBehaviour>> _pool = new Dictionary<string, List<EnemyBehaviour>>();

        public event Action<EnemyBehaviour> OnEnemyKilled;

        public List<EnemyBehaviour> ActiveEnemies { get; } = new List<EnemyBehaviour>();

        /// <summary>
        /// Brings one enemy of spawn.Id with spawn.Hp into the fight, somewhere along the spawn line.
        /// </summary>
        public EnemyBehaviour SpawnEnemy(EnemySpawn spawn)
        {
            if (!_pool.TryGetValue(spawn.Id, out var pool))
            {
                pool = new List<EnemyBehaviour>();
                _pool.Add(spawn.Id, pool);
            }

            var enemy = pool.Find(e => !e.gameObject.activeSelf);
            if (enemy == null)
            {
                // Instantiates only when no instance of this id is free.
                enemy = Instantiate(EnemyVisualConfigManager.Instance.GetById(spawn.Id).prefab, transform).GetComponent<EnemyBehaviour>();
                pool.Add(enemy);
            }

            enemy.gameObject.SetActive(true);
            // Random x up to half the spawn width either side: with width 5, between -2.5 and 2.5
            // of the spawn point.
            enemy.transform.position = _spawnPoint + Vector3.right * (Random.Range(-0.5f, 0.5f) * _spawnWidth);
            // Both are set, since a reused enemy still holds the values of its last life.
            enemy.Hp = spawn.Hp;
            enemy.CurrentHp = spawn.Hp;
            ActiveEnemies.Add(enemy);
            return enemy;
        }

        public void KillEnemy(EnemyBehaviour enemy)
        {
            // Removed before the event, so listeners already see it gone from ActiveEnemies.
            RemoveEnemy(enemy);
            OnEnemyKilled?.Invoke(enemy);
        }

        /// <summary>
        /// Takes the enemy off the screen, back into the pool.
        /// </summary>
        public void RemoveEnemy(EnemyBehaviour enemy)
        {
            ActiveEnemies.Remove(enemy);
            // Inactive means back in the pool, and it is also how a projectile sees that its
            // target is gone.
            enemy.gameObject.SetActive(false);
        }
    }
}
