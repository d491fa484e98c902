// Stand-in for UnityEngine's Object, ScriptableObject, the asset types (Sprite, AudioClip, TextAsset)
// and Resources (the host engine is not rebuilt; this runs what the engine runs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;

        private readonly int _instanceId = Interlocked.Increment(ref _nextInstanceId);

        // Set once the object is destroyed: it then compares equal to null, as in Unity.
        internal bool _destroyed;

        // A component's name is its GameObject's (Component overrides it).
        public virtual string name { get; set; } = "";

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Scene.ScheduleDestroy(obj);
            }
        }

        // Takes a GameObject or a Component (its GameObject is kept).
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject)._dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // The components of type T on active GameObjects of the scene.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are collected, so T of GameObject finds nothing here, unlike Unity,
            // which returns the active GameObjects.
            List<T> result = new List<T>();
            foreach (GameObject go in Scene.GameObjects)
            {
                if (go.activeInHierarchy)
                {
                    go.AddComponentsTo(result);
                }
            }
            return result.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object obj = other as Object;
            if (other != null && obj == null)
            {
                return false;
            }
            return this == obj;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        internal static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj._destroyed;
        }
    }

    // ScriptableObjects live outside the scene: CreateInstance runs Awake and OnEnable as Unity does.
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Serialization.FillDefaults(instance);
            Messages.Send(instance, "Awake");
            Messages.Send(instance, "OnEnable");
            return instance;
        }
    }

    // Art is not loaded here: a Sprite is a blank placeholder that only has a name.
    public sealed class Sprite : Object
    {
    }

    // Sound is not played here: an AudioClip is a placeholder that only has a name.
    public sealed class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text { get { return _text; } }
    }

    // Stand-in: text assets are read from <AppContext.BaseDirectory>/Resources/<path>.(txt|csv|json|tsv);
    // other assets come from a registry that the host fills with Register; a Sprite or AudioClip that
    // nobody registered is a blank placeholder named after the path's last segment.
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".tsv" };
        private static readonly Dictionary<string, Object> _registry = new Dictionary<string, Object>();

        // Stand-in only: makes Load(path) return the asset.
        public static void Register(string path, Object asset)
        {
            _registry[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (_registry.TryGetValue(path, out asset) && type.IsInstanceOfType(asset) && asset)
            {
                return asset;
            }
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in TextExtensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file))
                    {
                        return new TextAsset(File.ReadAllText(file)) { name = assetName };
                    }
                }
            }
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                // The placeholder is kept, so that every Load of the path returns the same asset.
                asset = (Object)Activator.CreateInstance(type);
                asset.name = assetName;
                _registry[path] = asset;
                return asset;
            }
            return null;
        }

        internal static void Reset()
        {
            _registry.Clear();
        }
    }
}
