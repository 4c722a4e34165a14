// Stand-in for Unity's coroutines, WaitForSeconds and Invoke (headless engine stand-in, see README).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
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

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        // Runs synchronously up to the first yield, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy || owner.gameObject.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.methodName = methodName;
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitingFor = null;
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    co.stack.Push((IEnumerator)yielded);
                    continue;
                }
                co.waitingFor = yielded;
                if (yielded is WaitForSeconds)
                {
                    co.resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
                }
                return;
            }
            Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.lastFrame == Time.frameCount)
            {
                return false;
            }
            if (co.waitingFor is WaitForSeconds)
            {
                return Time.time >= co.resumeAt;
            }
            if (co.waitingFor is Coroutine)
            {
                return ((Coroutine)co.waitingFor).done;
            }
            // Any other yielded object resumes on the next frame, as null does. Unity instead
            // waits on its own instructions, such as an AsyncOperation, until they complete.
            return true;
        }

        // Once per frame after Update: resumes the coroutines whose wait is over.
        internal static void Run()
        {
            Coroutine[] snapshot = running.ToArray();
            foreach (Coroutine co in snapshot)
            {
                if (!co.done && Ready(co))
                {
                    Advance(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == owner && ((routine != null && co.routine == routine) || (coroutine != null && co == coroutine)
                    || (methodName != null && co.methodName == methodName)))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if ((object)co.owner == owner)
                {
                    Finish(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running)
            {
                co.done = true;
            }
            running.Clear();
        }
    }

    internal static class Invokes
    {
        class Pending
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float time;
        }

        static readonly List<Pending> pending = new List<Pending>();

        internal static void Add(MonoBehaviour owner, string methodName, float delay)
        {
            if (Messages.Find(owner.GetType(), methodName, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Pending p = new Pending();
            p.owner = owner;
            p.methodName = methodName;
            p.time = Time.time + delay;
            pending.Add(p);
        }

        // Once per frame after the coroutines: calls the Invokes that are due.
        internal static void Run()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.time <= Time.time && pending.Remove(p) && !p.owner.destroyed)
                {
                    Messages.Call(p.owner, p.methodName, null, false);
                }
            }
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            pending.RemoveAll(p => (object)p.owner == owner && (methodName == null || p.methodName == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (Pending p in pending)
            {
                if ((object)p.owner == owner && (methodName == null || p.methodName == methodName))
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Clear()
        {
            pending.Clear();
        }
    }
}
