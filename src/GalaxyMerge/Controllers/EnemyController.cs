using System;
using System.Collections.Generic;
using GalaxyMerge.Behaviours;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Keeps the enemies on screen and reports each kill.
    /// </summary>
    public class EnemyController : SingletonBehaviour<EnemyController>
    {
        public event Action<EnemyBehaviour> OnEnemyKilled;

        public List<EnemyBehaviour> ActiveEnemies { get; } = new List<EnemyBehaviour>();

        /// <summary>
        /// Brings one enemy of spawn.Id with spawn.Hp into the fight.
        /// </summary>
        public void SpawnEnemy(EnemySpawn spawn)
        {
        }
    }
}
