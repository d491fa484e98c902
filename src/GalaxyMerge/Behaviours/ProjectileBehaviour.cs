using UnityEngine;

namespace GalaxyMerge.Behaviours
{
    /// <summary>
    /// A pooled projectile, moved by ProjectileController every physics step while active.
    /// </summary>
    public class ProjectileBehaviour : MonoBehaviour
    {
        public void Process()
        {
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
