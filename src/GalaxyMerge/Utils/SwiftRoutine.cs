using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalaxyMerge.Utils
{
    /// <summary>
    /// Runs coroutines for plain classes, and actions queued from other threads, on a hidden
    /// runner object that outlives scene loads. The runner is made on first use and made again if
    /// it was destroyed.
    /// </summary>
    public static class SwiftRoutine
    {
        /// <summary>
        /// Locked on itself. Any thread may add to it; only the runner's Update empties it.
        /// </summary>
        private static readonly List<Action> Queue = new List<Action>();
        private static Runner _runner;

        public static Coroutine Start(IEnumerator routine)
        {
            return GetRunner().StartCoroutine(routine);
        }

        /// <summary>
        /// May be called from any thread; the action runs in the runner's next Update. The first
        /// call should come from the main thread if no coroutine has made the runner yet.
        /// </summary>
        public static void WaitForMainThread(Action action)
        {
            lock (Queue)
            {
                Queue.Add(action);
            }

            GetRunner();
        }

        private static Runner GetRunner()
        {
            // Unity's == treats a destroyed runner as null, so a new object is made here. Making a
            // GameObject needs the main thread.
            if (_runner == null)
            {
                var runnerObject = new GameObject("SwiftRoutine");
                UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                _runner = runnerObject.AddComponent<Runner>();
            }

            return _runner;
        }

        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                Action[] actions;
                lock (Queue)
                {
                    // The queue is copied and cleared under the lock and run outside it, so other
                    // threads are not held up while actions run. An action queued by an action
                    // waits for the next Update.
                    actions = Queue.ToArray();
                    Queue.Clear();
                }

                foreach (var action in actions)
                {
                    action();
                }
            }
        }
    }
}
