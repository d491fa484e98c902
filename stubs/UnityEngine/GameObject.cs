// Stand-in for UnityEngine's GameObject (the host engine is not rebuilt; this runs what the engine runs).
// Every GameObject has a Transform. A GameObject gets a RectTransform instead when it is created with
// new GameObject(name, typeof(RectTransform)) or when AddComponent<RectTransform>() is called on it
// (the plain Transform is then replaced, keeping its place, parent and children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;

        public GameObject(string name)
            : this(name, false)
        {
            Scene.Register(this);
        }

        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            Scene.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        // Not registered in the scene: Instantiate registers the whole clone once it is complete.
        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            _transform = rectTransform ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform._parent;
                return _activeSelf && (parent == null || parent._gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                Scene.ChangeHierarchy(this, () => _activeSelf = value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
            {
                ReplaceTransform(new RectTransform());
                return _transform;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return _transform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Serialization.FillDefaults(component);
            component._gameObject = this;
            _components.Add(component);
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null)
            {
                Scene.Behaviours.Add(behaviour);
                if (activeInHierarchy)
                {
                    Scene.Awaken(behaviour);
                }
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Scene.Subtree(this))
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    foreach (Component component in go._components)
                    {
                        if (component is T)
                        {
                            result.Add((T)(object)component);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = _transform;
            replacement._gameObject = this;
            replacement.CopyFrom(old);
            replacement._parent = old._parent;
            replacement._children.AddRange(old._children);
            foreach (Transform child in old._children)
            {
                child._parent = replacement;
            }
            if (old._parent != null)
            {
                List<Transform> siblings = old._parent._children;
                siblings[siblings.IndexOf(old)] = replacement;
            }
            _components[0] = replacement;
            _transform = replacement;
            old._destroyed = true;
        }
    }
}
