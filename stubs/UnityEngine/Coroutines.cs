// Stand-in for Unity's coroutines and Invoke: yield instructions (null, WaitForSeconds on scaled time,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, a nested IEnumerator,
// a Coroutine, an AsyncOperation), resumed in the phases of the frame where Unity resumes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_WaitUntil) return true;
                m_WaitUntil = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal object Waiting;
        internal int WaitFrame;
        internal float WaitUntilTime;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            co.Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.Owner == (object)owner && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            s_Running.Remove(co);
        }

        /// <summary>Runs the routine until it yields, and notes what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    World.Errors.Add(ex);
                    Finish(co);
                    return;
                }
                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Waiting = y;
                co.WaitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) co.WaitUntilTime = Time.time + ws.m_Seconds;
                return;
            }
        }

        internal enum Phase { Fixed, Update, EndOfFrame }

        /// <summary>Resumes the coroutines whose wait is over in this phase of the frame.</summary>
        internal static void Resume(Phase phase)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                // This only skips coroutines whose object is inactive, so they stay listed and
                // would go on once it is active again. In Unity, deactivating the object stops its
                // coroutines for good.
                if (co.Done || co.Owner.m_Destroyed || !co.Owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, phase)) Advance(co);
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.Waiting;
            switch (w)
            {
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
            }
            if (phase != Phase.Update) return false;
            switch (w)
            {
                case WaitForSeconds _:
                    return Time.time >= co.WaitUntilTime && Time.frameCount > co.WaitFrame;
                case CustomYieldInstruction c:
                    return !c.keepWaiting;
                case Coroutine other:
                    return other.Done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return Time.frameCount > co.WaitFrame;
            }
        }

        internal static void Clear() { s_Running.Clear(); }
    }

    internal static class Invokes
    {
        sealed class Pending
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Time;
            internal float Repeat;
        }

        static readonly List<Pending> s_Pending = new List<Pending>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Pending.Add(new Pending { Owner = owner, Method = method, Time = UnityEngine.Time.time + delay, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_Pending.RemoveAll(p => p.Owner == (object)owner && (method == null || p.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Pending.Any(p => p.Owner == (object)owner && (method == null || p.Method == method));
        }

        internal static void Run()
        {
            foreach (Pending p in s_Pending.OrderBy(x => x.Time).ToArray())
            {
                if (!s_Pending.Contains(p) || p.Time > UnityEngine.Time.time) continue;
                if (p.Owner.m_Destroyed) { s_Pending.Remove(p); continue; }
                if (p.Repeat > 0f) p.Time += p.Repeat;
                else s_Pending.Remove(p);
                World.Invoke(p.Owner, p.Method, new object[0]);
            }
        }

        internal static void Clear() { s_Pending.Clear(); }
    }
}
