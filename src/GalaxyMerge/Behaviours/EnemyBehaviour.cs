using System.Numerics;
using UnityEngine;

namespace GalaxyMerge.Behaviours
{
    /// <summary>
    /// An enemy in the fight: Hp is its full hit points, CurrentHp what is left.
    /// </summary>
    public class EnemyBehaviour : MonoBehaviour
    {
        public BigInteger Hp { get; set; }

        public BigInteger CurrentHp { get; set; }
    }
}
