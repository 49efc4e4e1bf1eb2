// Stand-in for the Unity engine's UnityEventBase, UnityEvent and UnityEvent<T0>: listeners added at run time,
// called in order on Invoke, and copied with their component by Object.Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null) calls.Add(call);
        }

        // Removes every call with the same target and method, as the engine does.
        protected void RemoveCall(Delegate call)
        {
            if (call == null) return;
            calls.RemoveAll(c => ReferenceEquals(c.Target, call.Target) && c.Method == call.Method);
        }

        public void RemoveAllListeners() { calls.Clear(); }

        // The calls to make now: a call whose target is a destroyed engine object is skipped.
        protected List<Delegate> CurrentCalls()
        {
            List<Delegate> now = new List<Delegate>(calls.Count);
            foreach (Delegate c in calls)
                if (!(c.Target is Object o) || Object.Alive(o)) now.Add(c);
            return now;
        }

        // A new event of the same type with the same calls; a call on an object of the copied tree is bound to its copy.
        internal abstract UnityEventBase CopyFor(Dictionary<Object, Object> map);

        private protected UnityEventBase CopyCalls(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls.Count);
            foreach (Delegate call in calls)
            {
                Delegate rebound = null;
                foreach (Delegate part in call.GetInvocationList())
                {
                    Delegate d = part;
                    if (part.Target is Object target && map.TryGetValue(target, out Object mapped))
                        d = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                    rebound = Delegate.Combine(rebound, d);
                }
                copy.calls.Add(rebound);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        internal override UnityEventBase CopyFor(Dictionary<Object, Object> map) { return CopyCalls(map); }
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke()
        {
            foreach (Delegate call in CurrentCalls()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        internal override UnityEventBase CopyFor(Dictionary<Object, Object> map) { return CopyCalls(map); }
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in CurrentCalls()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
