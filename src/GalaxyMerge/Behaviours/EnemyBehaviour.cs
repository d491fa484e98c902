using System.Numerics;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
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

        /// <summary>
        /// Every point of damage is earned as gold; the enemy dies at zero hit points.
        /// </summary>
        public void TakeDamage(BigInteger damage)
        {
            CurrentHp -= damage;
            // Gold grows by the whole damage, so a hit larger than the hit points left still pays
            // in full.
            ShopManager.Instance.Gold += damage;
            GoldEarningController.Instance.AddEarnedGold(damage);
            DebugDamageInfo.Instance.CurrentDamage += damage;
            // Damage can push CurrentHp below zero, hence the less-or-equal test.
            if (CurrentHp <= 0)
            {
                EnemyController.Instance.KillEnemy(this);
            }
        }
    }
}
