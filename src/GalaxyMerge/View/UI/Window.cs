using System;
using System.Collections.Generic;
using GalaxyMerge.Managers;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    /// <summary>
    /// Base of every screen and pop-up. A window is shown while its object is active. The static
    /// side finds windows by type, shows them and keeps the queue of pop-ups, shown one at a time
    /// while no other pop-up is open.
    /// </summary>
    public abstract class Window : MonoBehaviour
    {
        /// <summary>
        /// One window per type. A later Register of the same type replaces the earlier window.
        /// </summary>
        private static readonly Dictionary<Type, Window> _windows = new Dictionary<Type, Window>();
        /// <summary>
        /// Kept in show order; the last entry is the window on top.
        /// </summary>
        private static readonly List<Window> _shownWindows = new List<Window>();
        /// <summary>
        /// Holds types. A type leaves the queue only when its window hides while it is at the head.
        /// </summary>
        private static readonly Queue<Type> _showQueue = new Queue<Type>();

        /// <summary>
        /// Raised after any window is shown, and for the window on top again when the one above it
        /// hides.
        /// </summary>
        public static event Action<Window> OnWindowShownGlobal;
        public static event Action<Window> OnWindowHiddenGlobal;

        public event Action OnWindowOpen;
        public event Action OnWindowClosed;

        [SerializeField] protected float _fadeTime = 0.3f;
        [SerializeField] protected AnimationCurve _hideCurve = new AnimationCurve();

        /// <summary>
        /// Where the window was placed in the scene.
        /// </summary>
        protected Vector3 _originalPos;

        /// <summary>
        /// While set, Hide leaves the window open.
        /// </summary>
        public bool BlockExit { get; set; }

        public bool IsShown { get; private set; }

        public RectTransform Rect { get; private set; }

        /// <summary>
        /// The type the window is found by.
        /// </summary>
        protected abstract Type GetWindowType();

        /// <summary>
        /// Returns the window of type T, or null when there is none.
        /// </summary>
        public static T Get<T>() where T : Window
        {
            _windows.TryGetValue(typeof(T), out var window);
            // Keyed by typeof(T), so T must be the exact type that GetWindowType returns. A base
            // type finds nothing.
            return window as T;
        }

        public static void Show<T>() where T : Window
        {
            // Throws NullReferenceException when no window of type T is registered.
            Get<T>().Show();
        }

        /// <summary>
        /// Queues the window: it shows at once when no pop-up is open, else after the ones before it.
        /// </summary>
        public static void AddShowQueue<T>() where T : Window
        {
            _showQueue.Enqueue(typeof(T));
            // Shows the window at once only when it is the head and no pop-up is open. Otherwise
            // it waits its turn.
            ShowNextInQueue();
        }

        /// <summary>
        /// The head of the queue (the queued window on screen, or the next to show), or null when
        /// the queue is empty.
        /// </summary>
        public static Type GetWindowToShow()
        {
            return _showQueue.Count > 0 ? _showQueue.Peek() : null;
        }

        public static void HideActiveWindows()
        {
            // Iterates over a copy because Hide removes entries from _shownWindows. A window with
            // BlockExit set stays open.
            foreach (var window in new List<Window>(_shownWindows))
            {
                window.Hide();
            }
        }

        /// <summary>
        /// Makes the window findable; it counts as shown when its object is active.
        /// </summary>
        internal void Register()
        {
            var type = GetWindowType();
            if (_windows.TryGetValue(type, out var previous))
            {
                // The replaced window no longer counts as shown.
                _shownWindows.Remove(previous);
            }

            _windows[type] = this;
            Rect = GetComponent<RectTransform>();
            _originalPos = transform.position;
            // Uses activeSelf, not activeInHierarchy, so a window whose own object is on counts as
            // shown even under an inactive parent.
            IsShown = gameObject.activeSelf;
            if (IsShown)
            {
                _shownWindows.Add(this);
            }
        }

        /// <summary>
        /// Runs Init; WindowsManager calls it once, on its Start.
        /// </summary>
        internal void Initialize()
        {
            Init();
        }

        /// <summary>
        /// Shows the head of the queue while no pop-up is open; it stays the head until it hides.
        /// </summary>
        private static void ShowNextInQueue()
        {
            // Peek, not Dequeue: Hide removes the type, so later pop-ups keep waiting while this
            // one is open. The indexer throws when the queued type has no registered window.
            if (_showQueue.Count > 0 && !WindowsManager.Instance.AnyWindowsActive())
            {
                _windows[_showQueue.Peek()].Show();
            }
        }

        protected virtual void Init()
        {
        }

        public virtual void Show()
        {
            // A second Show raises no events and does not add the window twice.
            if (IsShown)
            {
                return;
            }

            IsShown = true;
            // The window is added before OnShow and the events, so handlers already find it in the
            // list with IsShown true.
            _shownWindows.Add(this);
            gameObject.SetActive(true);
            OnShow();
            OnWindowOpen?.Invoke();
            OnWindowShownGlobal?.Invoke(this);
        }

        public void Hide()
        {
            // A blocked Hide also leaves the queue untouched, so later pop-ups keep waiting.
            if (!IsShown || BlockExit)
            {
                return;
            }

            IsShown = false;
            _shownWindows.Remove(this);
            gameObject.SetActive(false);
            OnHide();
            OnWindowClosed?.Invoke();
            OnWindowHiddenGlobal?.Invoke(this);

            // The window now on top is reported as shown again, but its OnShow does not run.
            if (_shownWindows.Count > 0)
            {
                OnWindowShownGlobal?.Invoke(_shownWindows[_shownWindows.Count - 1]);
            }

            // Only the head is removed, and only when it is this window's type. A queued window
            // hidden before its turn stays queued and shows again later.
            if (_showQueue.Count > 0 && _showQueue.Peek() == GetWindowType())
            {
                _showQueue.Dequeue();
            }

            // This runs after the dequeue, so the next queued type shows once this window has
            // gone.
            ShowNextInQueue();
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }
    }
}
