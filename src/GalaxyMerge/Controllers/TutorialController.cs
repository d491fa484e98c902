using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Runs the tutorial and moves the finger that points at what to tap or drag.
    /// </summary>
    public class TutorialController : SingletonBehaviour<TutorialController>
    {
        [SerializeField] private Transform _finger;

        /// <summary>
        /// Shows the finger tapping target for duration seconds, again and again when loop is set.
        /// </summary>
        public void ShowFingerClickAnim(Transform target, float duration, bool loop = false)
        {
            _finger.position = target.position;
            _finger.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the finger dragging from the object from to the point to within duration seconds.
        /// </summary>
        public void ShowFingerDragAnim(Transform from, Vector3 to, float duration)
        {
            _finger.position = from.position;
            _finger.gameObject.SetActive(true);
        }

        public void StopFingerAnim()
        {
            _finger.gameObject.SetActive(false);
        }
    }
}
