using System;
using System.Collections;
using GalaxyMerge.Utils;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Loads the config managers one per frame, reporting the share loaded over the loading bar's
    /// last third (after LoadingWindow.FakeLoad's two thirds, up to 1), then the end, then hands
    /// over to the caller.
    /// </summary>
    public static class LoadingManager
    {
        public static event Action<float> OnProgressChanged;
        public static event Action OnFinished;

        /// <summary>
        /// OnFinished fires before onLoaded runs.
        /// </summary>
        public static void StartLoading(Action onLoaded)
        {
            SwiftRoutine.Start(Load(onLoaded));
        }

        private static IEnumerator Load(Action onLoaded)
        {
            var managers = AssetManager.GetConfigManagers();
            for (int i = 0; i < managers.Length; i++)
            {
                var loaded = false;
                // The callback may run before Load returns; the flag is checked only afterwards,
                // so that case also works.
                managers[i].Load(() => loaded = true);
                while (!loaded)
                {
                    yield return null;
                }

                // With 14 managers, the first reports (2 + 1/14) / 3 ≈ 0.69, and the last reports
                // exactly 1.
                OnProgressChanged?.Invoke((2f + (i + 1f) / managers.Length) / 3f);
                // An extra frame per manager lets the bar draw each step.
                yield return null;
            }

            OnFinished?.Invoke();
            onLoaded?.Invoke();
        }
    }
}
