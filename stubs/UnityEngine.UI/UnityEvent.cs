// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): runtime listeners only, no
// persistent (inspector) calls.

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        public void Invoke()
        {
            _calls?.Invoke();
        }
    }
}
