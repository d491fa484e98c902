using GalaxyMerge.View.UI;

namespace GalaxyMerge.Managers
{
    /// <summary>
    /// Holds the windows (its children, active or not): makes them findable on Awake, runs their
    /// Init on Start (each window active meanwhile) and tells whether a pop-up is open.
    /// GamePlayWindow is the main screen and is no pop-up.
    /// </summary>
    public class WindowsManager : SingletonBehaviour<WindowsManager>
    {
        /// <summary>
        /// Empty until Awake, so AnyWindowsActive returns false before then instead of throwing.
        /// </summary>
        private Window[] _windows = new Window[0];

        protected override void Awake()
        {
            base.Awake();
            // true includes inactive children, so hidden windows are found too.
            _windows = GetComponentsInChildren<Window>(true);
            foreach (var window in _windows)
            {
                // Registered in Awake, before any Start runs, so lookups made in Start find every
                // window.
                window.Register();
            }
        }

        private void Start()
        {
            foreach (var window in _windows)
            {
                // Init looks up the window's children, which only an active object yields: a hidden
                // window is woken for it and put back.
                var shown = window.gameObject.activeSelf;
                window.gameObject.SetActive(true);
                window.Initialize();
                window.gameObject.SetActive(shown);
            }
        }

        public bool AnyWindowsActive()
        {
            foreach (var window in _windows)
            {
                // GamePlayWindow is always shown as the main screen, so it must not count as a
                // pop-up.
                if (window.IsShown && !(window is GamePlayWindow))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
