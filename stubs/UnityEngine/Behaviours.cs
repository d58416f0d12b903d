// Stand-in for Unity's Component, Behaviour and MonoBehaviour, with coroutines (Coroutine,
// WaitForSeconds, WaitForEndOfFrame) run by the frame loop in Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go?.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        // Kept negated so that a behaviour made without its constructor starts enabled.
        private bool disabled;

        /// <summary>
        /// Setting enabled here only flips the flag. Unlike Unity, it calls no OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled
        {
            get => !disabled;
            set => disabled = !value;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!(gameObject is null) && !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (!(routine is null))
            {
                routine.done = true;
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A running iterator; a yielded IEnumerator runs nested inside it. It ends with its
    /// iterator, on StopCoroutine, on an exception (logged), or when its behaviour's object is
    /// destroyed or inactive.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        private int waitFrame;
        private double resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool AtEndOfFrame => !done && wait is WaitForEndOfFrame;

        /// <summary>
        /// Whether it resumes in the coroutine step of this frame (not at its end).
        /// </summary>
        internal bool Due()
        {
            if (done || wait is WaitForEndOfFrame || waitFrame >= Engine.frame)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds _:
                    return Engine.time + 1e-6 >= resumeTime;
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }

        internal void Resume()
        {
            if (done)
            {
                return;
            }
            if (owner.destroyed || (!(owner.gameObject is null) && !owner.gameObject.activeInHierarchy))
            {
                done = true;
                return;
            }
            while (true)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                waitFrame = Engine.frame;
                if (wait is WaitForSeconds seconds)
                {
                    resumeTime = Engine.time + seconds.seconds;
                }
                return;
            }
        }
    }
}
