using UnityEngine;

namespace Foundation
{
    /// <summary>
    /// A visual effect that plays where it is told.
    /// </summary>
    public class Effect : MonoBehaviour
    {
        public void Play(Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);
        }
    }
}
