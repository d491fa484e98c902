// Stand-in for the Unity engine's player loop and scene (the host engine is not rebuilt; this runs what
// the engine runs). PlayerLoop is the one public entry point: the host program and the tests drive
// frames with it. Scene and Messages are its internal scene registry and message delivery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    // Stand-in only. A frame: advance Time, read Input, finish pending scene loads, Start, FixedUpdate
    // (every fixed step of scaled time), Update, due Invokes, coroutines, LateUpdate, then the
    // destroys that are due. An exception thrown by a script is logged, kept in Exceptions and the
    // frame goes on.
    public static class PlayerLoop
    {
        // Every exception that a script threw (Awake, Update, a coroutine, ...). Reset does not clear
        // it: clear it where a test starts.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Set by Application.Quit; Run, RunFor and RunUntil stop early once it is set.
        public static bool IsQuitRequested { get; internal set; }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            Scene.RunPendingLoads();

            foreach (Behaviour behaviour in Scene.Behaviours.ToArray())
            {
                Scene.StartBehaviour(behaviour);
            }

            int fixedSteps = Time.TakeFixedSteps();
            for (int i = 0; i < fixedSteps; i++)
            {
                Time._inFixedStep = true;
                Send(Scene.Behaviours.ToArray(), "FixedUpdate");
                Time._inFixedStep = false;
            }

            // One added since the first pass (in FixedUpdate, say) starts before its first Update.
            foreach (Behaviour behaviour in Scene.Behaviours.ToArray())
            {
                Scene.StartBehaviour(behaviour);
                if (behaviour._live)
                {
                    Messages.Send(behaviour, "Update");
                }
            }

            Scene.RunDueInvokes();
            Scene.RunCoroutines();
            Send(Scene.Behaviours.ToArray(), "LateUpdate");
            Scene.RunDueDestroys();
            Input.EndFrame();
        }

        public static void Run(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames && !IsQuitRequested; i++)
            {
                Frame(deltaTime);
            }
        }

        // Runs frames until the given seconds of unscaled time have passed.
        public static void RunFor(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.unscaledTime + seconds - deltaTime * 0.001f;
            while (Time.unscaledTime < end && !IsQuitRequested)
            {
                Frame(deltaTime);
            }
        }

        // Runs frames until condition is true (checked before each frame and after the last one);
        // returns whether it became true within maxFrames.
        public static bool RunUntil(Func<bool> condition, int maxFrames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames && !IsQuitRequested; i++)
            {
                if (condition())
                {
                    return true;
                }
                Frame(deltaTime);
            }
            return condition();
        }

        // Simulates a fresh start of the app: destroys every object (OnDisable and OnDestroy run,
        // DontDestroyOnLoad ones too), drops coroutines, invokes and pending loads, resets Time, Input,
        // the quit flag and the Resources registry, resets the script assemblies' statics as a domain
        // reload does and reloads PlayerPrefs from its file. Registered scene builders and
        // Application settings are kept.
        public static void Reset()
        {
            Scene.DestroyRoots(false);
            Scene.Clear();
            ReloadScriptDomain();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            IsQuitRequested = false;
            PlayerPrefs.Reload();
        }

        // As Unity reloads the scripting domain when play mode starts: every static field of the script
        // assemblies (those built against the engine, test assemblies aside) goes back to its initial
        // value: cleared, then the type's static initializer runs again.
        private static void ReloadScriptDomain()
        {
            Assembly engine = typeof(PlayerLoop).Assembly;
            string engineName = engine.GetName().Name;
            var types = new HashSet<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName[] references = assembly.GetReferencedAssemblies();
                if (assembly == engine || assembly.IsDynamic
                    || !Array.Exists(references, r => r.Name == engineName)
                    || Array.Exists(references, r => r.Name.StartsWith("xunit")))
                {
                    continue;
                }
                foreach (Type type in assembly.GetTypes())
                {
                    // The base types too: a closed generic base (such as Singleton<Foo>) is not among
                    // GetTypes, and it holds its own statics.
                    for (Type t = type; t != null && t.Assembly == assembly; t = t.BaseType)
                    {
                        if (!t.ContainsGenericParameters)
                        {
                            types.Add(t);
                        }
                    }
                }
            }
            foreach (Type type in types)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
                if (type.TypeInitializer != null)
                {
                    // Reflection's Invoke does not run an initializer twice: a call to it is emitted.
                    var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        private static void Send(Behaviour[] behaviours, string message)
        {
            foreach (Behaviour behaviour in behaviours)
            {
                if (behaviour._live && behaviour._started)
                {
                    Messages.Send(behaviour, message);
                }
            }
        }
    }

    // The scene: every live GameObject and Behaviour (in creation order), running coroutines, pending
    // invokes, destroys and scene loads, and the activation rules that send Awake/OnEnable/OnDisable.
    internal static class Scene
    {
        internal sealed class PendingInvoke
        {
            public readonly MonoBehaviour Owner;
            public readonly string Method;
            public readonly float Due;

            public PendingInvoke(MonoBehaviour owner, string method, float due)
            {
                Owner = owner;
                Method = method;
                Due = due;
            }
        }

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
        internal static readonly List<Action> PendingLoads = new List<Action>();
        private static readonly List<Object> _destroys = new List<Object>();

        // Registers a clone's objects and behaviours, then wakes those that are active.
        internal static void RegisterTree(GameObject root)
        {
            List<GameObject> tree = Subtree(root);
            foreach (GameObject go in tree)
            {
                GameObjects.Add(go);
                foreach (Component component in go._components)
                {
                    if (component is Behaviour)
                    {
                        Behaviours.Add((Behaviour)component);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                if (go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
        }

        // The object and all its descendants, parents before children.
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            AddSubtree(root._transform, result);
            return result;
        }

        private static void AddSubtree(Transform transform, List<GameObject> result)
        {
            result.Add(transform._gameObject);
            foreach (Transform child in transform._children)
            {
                AddSubtree(child, result);
            }
        }

        // Applies change (activation or parenting) and sends the messages for every object under root
        // whose activeInHierarchy changed.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> tree = Subtree(root);
            bool[] before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++)
            {
                before[i] = tree[i].activeInHierarchy;
            }
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now != before[i] && !tree[i]._destroyed)
                {
                    if (now)
                    {
                        Activate(tree[i]);
                    }
                    else
                    {
                        Deactivate(tree[i]);
                    }
                }
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour == null)
                {
                    continue;
                }
                // An Awake or OnEnable may have deactivated the object.
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!behaviour._awoken)
                {
                    Awaken(behaviour);
                }
                else
                {
                    Enable(behaviour);
                }
            }
        }

        // OnDisable for the object's behaviours; their coroutines stop, as in Unity.
        private static void Deactivate(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    Disable(behaviour);
                    StopCoroutines(behaviour);
                }
            }
        }

        // Awake, then OnEnable if the object is still active.
        internal static void Awaken(Behaviour behaviour)
        {
            behaviour._awoken = true;
            Messages.Send(behaviour, "Awake");
            if (behaviour._gameObject.activeInHierarchy)
            {
                Enable(behaviour);
            }
        }

        private static void Enable(Behaviour behaviour)
        {
            if (!behaviour._live)
            {
                behaviour._live = true;
                Messages.Send(behaviour, "OnEnable");
            }
        }

        private static void Disable(Behaviour behaviour)
        {
            if (behaviour._live)
            {
                behaviour._live = false;
                Messages.Send(behaviour, "OnDisable");
            }
        }

        // Start, once, for a live behaviour that has not started; a Start that returns IEnumerator runs
        // as a coroutine, as in Unity.
        internal static void StartBehaviour(Behaviour behaviour)
        {
            if (!behaviour._live || behaviour._started)
            {
                return;
            }
            behaviour._started = true;
            IEnumerator routine = Messages.Send(behaviour, "Start") as IEnumerator;
            if (routine != null)
            {
                ((MonoBehaviour)behaviour).StartCoroutine(routine);
            }
        }

        private static void StopCoroutines(Behaviour behaviour)
        {
            foreach (Coroutine coroutine in Coroutines)
            {
                if (coroutine._owner == behaviour)
                {
                    coroutine._done = true;
                }
            }
        }

        internal static void ScheduleDestroy(Object target)
        {
            _destroys.Add(target);
        }

        internal static void RunDueDestroys()
        {
            Object[] due = _destroys.ToArray();
            _destroys.Clear();
            foreach (Object target in due)
            {
                DestroyNow(target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target._destroyed)
            {
                return;
            }
            if (target is GameObject)
            {
                DestroyGameObject((GameObject)target);
            }
            else if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (target is Component)
            {
                DestroyComponent((Component)target);
            }
            else
            {
                Messages.Send(target, "OnDisable");
                Messages.Send(target, "OnDestroy");
                target._destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = Subtree(root);
            foreach (GameObject go in tree)
            {
                Deactivate(go);
            }
            foreach (GameObject go in tree)
            {
                foreach (Component component in go._components.ToArray())
                {
                    if (component is Behaviour && ((Behaviour)component)._awoken)
                    {
                        Messages.Send(component, "OnDestroy");
                    }
                }
            }
            root._transform.Attach(null);
            foreach (GameObject go in tree)
            {
                go._destroyed = true;
                foreach (Component component in go._components)
                {
                    component._destroyed = true;
                }
            }
            RemoveDestroyed();
        }

        private static void DestroyComponent(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null)
            {
                Disable(behaviour);
                if (behaviour._awoken)
                {
                    Messages.Send(behaviour, "OnDestroy");
                }
            }
            component._gameObject._components.Remove(component);
            component._destroyed = true;
            RemoveDestroyed();
        }

        private static void RemoveDestroyed()
        {
            GameObjects.RemoveAll(go => go._destroyed);
            Behaviours.RemoveAll(behaviour => behaviour._destroyed);
            Invokes.RemoveAll(invoke => invoke.Owner._destroyed);
            foreach (Coroutine coroutine in Coroutines)
            {
                if (coroutine._owner._destroyed)
                {
                    coroutine._done = true;
                }
            }
        }

        internal static void RunDueInvokes()
        {
            List<PendingInvoke> due = Invokes.FindAll(invoke => invoke.Due <= Time.time);
            Invokes.RemoveAll(invoke => invoke.Due <= Time.time);
            due.Sort((i1, i2) => i1.Due.CompareTo(i2.Due));
            foreach (PendingInvoke invoke in due)
            {
                // If the owner has no method of that name, the invoke is dropped here without a
                // message, unlike Unity, which logs an error for it.
                Messages.Send(invoke.Owner, invoke.Method);
            }
        }

        internal static void RunCoroutines()
        {
            // Deactivating or destroying the owner has already stopped its coroutines.
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (!coroutine._done && coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            Coroutines.RemoveAll(coroutine => coroutine._done);
        }

        internal static void RunPendingLoads()
        {
            Action[] loads = PendingLoads.ToArray();
            PendingLoads.Clear();
            foreach (Action load in loads)
            {
                load();
            }
        }

        // Destroys every root object at once; a scene unload keeps those marked DontDestroyOnLoad.
        internal static void DestroyRoots(bool keepDontDestroyOnLoad)
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go._transform._parent == null && !(keepDontDestroyOnLoad && go._dontDestroyOnLoad))
                {
                    DestroyNow(go);
                }
            }
        }

        internal static void Clear()
        {
            GameObjects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            PendingLoads.Clear();
            _destroys.Clear();
        }
    }

    // Delivers Unity messages: methods found by name on the object's type or its base types, public or
    // private, with no parameters (OnApplicationPause: a bool parameter).
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

        // Returns what the method returned (null if the object has no such method or it threw).
        internal static object Send(Object target, string message, params object[] arguments)
        {
            MethodInfo method = Find(target.GetType(), message, arguments);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                PlayerLoop.Report(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo Find(Type type, string name, object[] arguments)
        {
            (Type, string) key = (type, name);
            MethodInfo method;
            if (_cache.TryGetValue(key, out method))
            {
                return method;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            Type[] parameters = Type.GetTypeArray(arguments);
            for (Type t = type; t != null && t != typeof(Object) && method == null; t = t.BaseType)
            {
                method = t.GetMethod(name, flags, null, parameters, null);
            }
            _cache[key] = method;
            return method;
        }
    }
}
