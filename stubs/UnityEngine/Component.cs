// Stand-in for UnityEngine's Component, Behaviour, Transform and RectTransform (the host engine is not
// rebuilt; this runs what the engine runs). Transforms keep position and scale; rotation angles are
// only stored and do not move children.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject._transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = _gameObject.GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        // This object, then its parents; as in Unity, only active objects count.
        public T GetComponentInParent<T>()
        {
            for (Transform t = _gameObject._transform; t != null; t = t._parent)
            {
                if (t._gameObject.activeInHierarchy)
                {
                    T found = t._gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }
    }

    // Unity messages (Awake, OnEnable, Start, Update, ...) are delivered to every Behaviour that declares them.
    public class Behaviour : Component
    {
        internal bool _awoken;
        internal bool _started;

        // True between OnEnable and OnDisable, while its object is active.
        internal bool _live;
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Vector3 _localScale = Vector3.one;
        private Vector3 _localEulerAngles;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform GetChild(int index)
        {
            // Out of range throws ArgumentOutOfRangeException here; Unity throws UnityException.
            return _children[index];
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        // World position: the parent's position plus the local position scaled by the parent's scale.
        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition); }
            set { _localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return _parent == null ? _localEulerAngles : _parent.eulerAngles + _localEulerAngles; }
            set { _localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public void Rotate(Vector3 eulers)
        {
            _localEulerAngles += eulers;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
            {
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            Vector3 worldAngles = eulerAngles;
            Scene.ChangeHierarchy(_gameObject, () => Attach(parent));
            if (worldPositionStays)
            {
                position = worldPosition;
                _localScale = _parent == null ? worldScale : Divide(worldScale, _parent.lossyScale);
                eulerAngles = worldAngles;
            }
        }

        // Moves this transform under parent (null: the scene root) with no messages and no pose change.
        internal void Attach(Transform parent)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
        }

        internal virtual void CopyFrom(Transform other)
        {
            _localPosition = other._localPosition;
            _localScale = other._localScale;
            _localEulerAngles = other._localEulerAngles;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
        }
    }

    // anchoredPosition is the local position's x and y (pivot and anchors are not modelled); rect is
    // centred on the pivot with the size of sizeDelta.
    public sealed class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Rect rect
        {
            get { return new Rect(-_sizeDelta.x / 2f, -_sizeDelta.y / 2f, _sizeDelta.x, _sizeDelta.y); }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            RectTransform rectTransform = other as RectTransform;
            if (rectTransform != null)
            {
                _sizeDelta = rectTransform._sizeDelta;
            }
        }
    }
}
