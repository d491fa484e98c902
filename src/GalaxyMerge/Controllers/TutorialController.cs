using System;
using System.Collections;
using GalaxyMerge.Profile;
using GalaxyMerge.Tutorial;
using UnityEngine;

namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// Runs the tutorial and moves the finger that points at what to tap or drag. Unless the
    /// tutorial is completed, the session starts at the saved step once the game is initialised;
    /// a completed tutorial leaves the in-game hints on.
    /// </summary>
    public class TutorialController : SingletonBehaviour<TutorialController>
    {
        [SerializeField] private Transform _finger;

        private TutorialSession _session;
        private Coroutine _fingerAnim;

        private void Start()
        {
            // The tutorial step is read only after initialisation is done.
            GlobalController.Instance.OnInitDone += OnInitDone;
        }

        private void OnInitDone()
        {
            if (TutorialData.Data.Completed)
            {
                // A finished tutorial gets the in-game hints instead of a session.
                IngameAssistLogic.Instance.ActivateAssistLogic(true);
                return;
            }

            _session = new MainTutorialSession(TutorialData.Data.Step);
            _session.OnSessionStart();
            _session.Prepare();
        }

        private void Update()
        {
            // No session exists once the tutorial was completed before this run.
            _session?.Update();
        }

        private void OnApplicationPause(bool pause)
        {
            // Reports the step the player left at, only while a tutorial is under way.
            if (pause && _session != null && !TutorialData.Data.Completed)
            {
                AnalyticsManager.Instance.SendEventTutorialStepLeftGame(TutorialData.Data.Step);
            }
        }

        /// <summary>
        /// Shows the finger tapping target for duration seconds, again and again when loop is set.
        /// </summary>
        public void ShowFingerClickAnim(Transform target, float duration, bool loop = false)
        {
            // The target is read every frame, so the finger follows it when it moves.
            PlayFingerAnim(t => target.position, duration, loop);
        }

        /// <summary>
        /// Shows the finger dragging from the object from to the point to within duration seconds.
        /// </summary>
        public void ShowFingerDragAnim(Transform from, Vector3 to, float duration)
        {
            PlayFingerAnim(t => Vector3.Lerp(from.position, to, t), duration, false);
        }

        public void StopFingerAnim()
        {
            if (_fingerAnim != null)
            {
                StopCoroutine(_fingerAnim);
                _fingerAnim = null;
            }

            _finger.gameObject.SetActive(false);
        }

        private void PlayFingerAnim(Func<float, Vector3> position, float duration, bool loop)
        {
            // One finger animation at a time; a new one cancels the old.
            StopFingerAnim();
            _fingerAnim = StartCoroutine(FingerAnim(position, duration, loop));
        }

        /// <summary>
        /// Moves the finger along position (of the time ratio) and presses it once per run.
        /// </summary>
        private IEnumerator FingerAnim(Func<float, Vector3> position, float duration, bool loop)
        {
            _finger.gameObject.SetActive(true);
            do
            {
                // Time grows by frame delta, so the ratio stays below 1 and the run ends short of
                // its last point.
                for (var time = 0f; time < duration; time += Time.deltaTime)
                {
                    _finger.position = position(time / duration);
                    // The press: the scale dips to 0.8 halfway through the run, where the sine is
                    // 1, and is back to 1 at the ends.
                    _finger.localScale = Vector3.one * (1f - 0.2f * Mathf.Sin(Mathf.PI * time / duration));
                    yield return null;
                }
            } while (loop);

            // Reached only without loop; a looping animation ends through StopFingerAnim.
            _finger.gameObject.SetActive(false);
            _fingerAnim = null;
        }
    }
}
