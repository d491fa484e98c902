using System;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Reports the loading progress (0 to 1) and its end, then hands over to the caller.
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
            OnProgressChanged?.Invoke(1f);
            OnFinished?.Invoke();
            onLoaded?.Invoke();
        }
    }
}
