using UnityEngine;

namespace Foundation
{
    /// <summary>
    /// A particle effect that plays where it is told.
    /// </summary>
    public class Effect : MonoBehaviour
    {
        public void Play(Vector3 position)
        {
            // Moves the effect itself in world space; its child systems follow as children.
            transform.position = position;
            // This also finds a ParticleSystem on this object itself, because the search includes
            // the object, but it skips inactive children.
            foreach (var particles in GetComponentsInChildren<ParticleSystem>())
            {
                particles.Play();
            }
        }
    }
}
