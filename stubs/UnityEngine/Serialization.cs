// Stand-in for UnityEngine's serialization: JsonUtility, the field rules of Unity's serializer, and
// the copy that Instantiate makes (the host engine is not rebuilt; this does what its serializer does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // Handed on to Newtonsoft.Json with Unity's field rules (see Serialization); references to Unity
    // objects are left out.
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        /// <summary>
        /// Only FromJson is given in this stub; Unity's JsonUtility also has ToJson and
        /// FromJsonOverwrite.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            // Newtonsoft.Json reads any JSON value here, so a top-level array or primitive
            // deserializes into T[] or int, unlike Unity's JsonUtility, which throws
            // ArgumentException unless the JSON represents an object. Malformed JSON throws
            // Newtonsoft's own exception types.
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                foreach (FieldInfo field in Serialization.SerializedFields(objectType))
                {
                    if (!typeof(Object).IsAssignableFrom(field.FieldType) && names.Add(field.Name))
                    {
                        members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }

    // Unity's rules: an instance field is serialized when it is public or marked [SerializeField] (in the
    // engine's own types, every private field too), is not readonly, const or [NonSerialized], and its
    // type is a primitive, enum, string, Unity object, [Serializable] class or struct (the engine's own
    // classes and structs count as such), or an array or List of those. Dictionaries, delegates,
    // interfaces and System structs such as DateTime are not.
    internal static class Serialization
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        // The serialized fields of type and its base types, down to the engine's base classes.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out fields))
                {
                    return fields;
                }
            }
            List<FieldInfo> result = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (IsSerialized(field, engineType))
                    {
                        result.Add(field);
                    }
                }
            }
            fields = result.ToArray();
            lock (_fields)
            {
                _fields[type] = fields;
            }
            return fields;
        }

        private static bool IsEngineBase(Type type)
        {
            return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(ScriptableObject) || type == typeof(Transform);
        }

        private static bool IsSerialized(FieldInfo field, bool engineType)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!field.IsPublic && !engineType && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializableType(element);
            }
            if (type.IsAbstract || type.IsInterface || type.IsPointer || typeof(Delegate).IsAssignableFrom(type)
                || type.Assembly == typeof(object).Assembly || (type.IsGenericType && type.Namespace == "System.Collections.Generic"))
            {
                return false;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            }
            return IsList(type) ? type.GetGenericArguments()[0] : null;
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object Create(Type type)
        {
            bool hasDefaultConstructor = type.IsValueType
                || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            return hasDefaultConstructor ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // As Unity's serializer leaves them: serialized strings are "", arrays and lists empty and
        // [Serializable] class fields hold an instance (Unity objects stay null).
        internal static void FillDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                if (type.IsValueType || typeof(Object).IsAssignableFrom(type))
                {
                    continue;
                }
                object value = field.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string))
                    {
                        value = "";
                    }
                    else if (type.IsArray)
                    {
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    }
                    else if (IsList(type) || depth < MaxDepth)
                    {
                        value = Create(type);
                    }
                    field.SetValue(target, value);
                }
                if (value != null && ElementType(type) == null && type != typeof(string) && depth < MaxDepth)
                {
                    FillDefaults(value, depth + 1);
                }
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
            }
        }

        // Unity objects are re-pointed through map (the clones of the copied hierarchy), arrays and lists
        // are copied into new ones, [Serializable] classes are copied field by field.
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object clone;
                return map.TryGetValue(obj, out clone) ? clone : obj;
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string))
            {
                return value;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object result = Create(type);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }

    // Instantiate: clones a GameObject (or the GameObject of a Component) with its children and
    // components, copies the serialized fields and re-points references into the copied hierarchy.
    // Other objects (assets) are not cloned here.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // A ScriptableObject or other non-GameObject, non-Component original fails this cast
            // with InvalidCastException in this stub, unlike Unity's Instantiate, which returns a
            // copy of such an object.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Serialization.CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (parent != null)
            {
                root._transform.Attach(parent);
            }
            else
            {
                root._transform.localPosition = source._transform.position;
                root._transform.eulerAngles = source._transform.eulerAngles;
            }
            Scene.RegisterTree(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source._transform is RectTransform);
            go._activeSelf = source._activeSelf;
            go._transform.CopyFrom(source._transform);
            map[source] = go;
            map[source._transform] = go._transform;
            for (int i = 1; i < source._components.Count; i++)
            {
                Component component = source._components[i];
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source._transform._children)
            {
                CloneTree(child._gameObject, map)._transform.Attach(go._transform);
            }
            return go;
        }
    }
}
