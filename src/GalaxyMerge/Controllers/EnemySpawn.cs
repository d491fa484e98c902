using System.Numerics;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Request for one enemy: the enemy id and the hit points it starts with.
    /// </summary>
    public class EnemySpawn
    {
        public BigInteger Hp;
        /// <summary>
        /// Key into EnemyVisualConfigManager and into the enemy pool.
        /// </summary>
        public string Id;
    }
}
