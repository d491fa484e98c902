// Stand-in for UnityEngine's GameObject (the host engine is not rebuilt; this runs what the engine runs).
// Every GameObject has a Transform; one created with new GameObject(name, typeof(RectTransform)) has a
// RectTransform instead.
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

        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            Scene.GameObjects.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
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

        // A Transform is not added: the object's own is returned.
        public Component AddComponent(Type componentType)
        {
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

        // Depth first from this object; inactive objects are skipped unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Scene.Subtree(this))
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    go.AddComponentsTo(result);
                }
            }
            return result.ToArray();
        }

        // Adds this object's components of type T to result.
        internal void AddComponentsTo<T>(List<T> result)
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    result.Add((T)(object)component);
                }
            }
        }
    }
}
