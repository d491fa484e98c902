// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): runtime listeners, and the
// persistent calls that a scene or prefab holds (a target object, a method and an object argument).
// The persistent calls are serialized, so Instantiate copies them re-pointed into the copy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private List<PersistentCall> _persistentCalls = new List<PersistentCall>();
        private UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        // What the Inspector adds: call's object and method.
        public void AddPersistentListener(UnityAction call)
        {
            _persistentCalls.Add(new PersistentCall { Target = (Object)call.Target, MethodName = call.Method.Name });
        }

        // What the Inspector adds: call's object and method, with an object argument.
        public void AddPersistentListener<T>(UnityAction<T> call, T argument) where T : Object
        {
            _persistentCalls.Add(new PersistentCall { Target = (Object)call.Target, MethodName = call.Method.Name, Argument = argument });
        }

        // The persistent calls first (those whose target is destroyed are skipped), then the runtime ones.
        public void Invoke()
        {
            foreach (PersistentCall call in _persistentCalls)
            {
                if (call.Target)
                {
                    Type[] types = ReferenceEquals(call.Argument, null) ? Type.EmptyTypes : new[] { call.Argument.GetType() };
                    object[] arguments = types.Length == 0 ? null : new object[] { call.Argument };
                    call.Target.GetType().GetMethod(call.MethodName, types)
                        .Invoke(call.Target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                }
            }
            _calls?.Invoke();
        }

        private class PersistentCall
        {
            public Object Target;
            public string MethodName;
            public Object Argument;
        }
    }
}
