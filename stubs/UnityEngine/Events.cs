// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent, whose listeners stand for the calls
// that a scene wires in the inspector (so Instantiate copies them, pointed at the clone's own objects).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>One listener; its target is a field of its own, so a clone's copy points at the cloned object.</summary>
        [Serializable]
        internal sealed class Call
        {
            public Object target;
            public Delegate method;

            internal Delegate Bound()
            {
                if ((object)target == null || ReferenceEquals(method.Target, target)) return method;
                return Delegate.CreateDelegate(method.GetType(), target, method.Method);
            }
        }

        List<Call> m_Calls = new List<Call>();

        internal void Add(Delegate d)
        {
            if (d != null) m_Calls.Add(new Call { target = d.Target as Object, method = d });
        }

        /// <summary>Calls each listener in order; one whose object is destroyed is skipped, as in Unity.</summary>
        internal void InvokeAll(Action<Delegate> call)
        {
            foreach (Call c in m_Calls.ToArray())
            {
                if (c.target is Object o && !o) continue;
                call(c.Bound());
            }
        }

        public void RemoveAllListeners() { m_Calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
    }
}
