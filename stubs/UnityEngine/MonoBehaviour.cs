// Stand-in for UnityEngine's MonoBehaviour, coroutines and yield instructions (the host engine is not
// rebuilt; this runs what the engine runs). The player loop (PlayerLoop.cs) resumes the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs the routine up to its first yield at once; returns null (and logs an error) on an
        // inactive object, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Scene.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine._owner == this)
            {
                routine._done = true;
            }
        }

        // Calls the named parameterless method after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Scene.Invokes.Add(new Scene.PendingInvoke(this, methodName, Time.time + time));
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal bool _isDone;

        internal AsyncOperation()
        {
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal bool _done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitFor;
        private float _waitUntil;
        private int _yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        // Whether what the routine yielded has been waited for (never in the frame that it yielded).
        internal bool Ready
        {
            get
            {
                if (Time.frameCount <= _yieldFrame)
                {
                    return false;
                }
                if (_waitFor is WaitForSeconds)
                {
                    return Time.time >= _waitUntil;
                }
                if (_waitFor is Coroutine)
                {
                    return ((Coroutine)_waitFor)._done;
                }
                if (_waitFor is AsyncOperation)
                {
                    return ((AsyncOperation)_waitFor)._isDone;
                }
                return true;
            }
        }

        // Runs the routine (and the nested routines it yields) up to its next yield.
        internal void Step()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    _done = true;
                    PlayerLoop.Report(e);
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        _done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    _stack.Push((IEnumerator)current);
                    continue;
                }
                _waitFor = current;
                _yieldFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    _waitUntil = Time.time + ((WaitForSeconds)current)._seconds;
                }
                return;
            }
        }
    }
}
