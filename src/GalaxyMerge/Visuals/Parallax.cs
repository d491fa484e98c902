using System;
using System.Collections;
using GalaxyMerge.Controllers;
using UnityEngine;

namespace GalaxyMerge.Visuals
{
    /// <summary>
    /// The scrolling background; after a boss it flies planets by and reports when they appear
    /// and, _flyByTime seconds later, when they are gone.
    /// </summary>
    public class Parallax : SingletonBehaviour<Parallax>
    {
        [SerializeField] private float _flyByTime = 5f;

        public event Action OnPlanetsAppear;
        public event Action OnPlanetsDisappear;

        private void Start()
        {
            WaveController.Instance.OnWaveCompleted += OnWaveCompleted;
        }

        private void OnWaveCompleted(Wave wave)
        {
            if (wave.IsBoss)
            {
                // Two bosses within _flyByTime run two fly-bys at once, and their appear and
                // disappear events interleave.
                StartCoroutine(FlyBy());
            }
        }

        private IEnumerator FlyBy()
        {
            OnPlanetsAppear?.Invoke();
            // WaitForSeconds uses scaled time, so a time scale of 0 keeps the planets on screen.
            yield return new WaitForSeconds(_flyByTime);
            OnPlanetsDisappear?.Invoke();
        }
    }
}
