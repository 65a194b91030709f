// Stand-in for the engine's event module (UnityEngine.Events): UnityEvent and UnityEvent<T0> hold
// runtime listeners, called in the order they were added. As in the engine, Invoke calls the list
// as it stood when Invoke began, skips a listener whose target object has been destroyed, and
// Instantiate does not carry runtime listeners over to the copy.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) calls.Add(call); }


        // The listeners to call now: a listener whose target is a destroyed object is left out.
        protected List<Delegate> PrepareInvoke()
        {
            List<Delegate> list = new List<Delegate>(calls.Count);
            foreach (Delegate d in calls) if (!(d.Target is Object o) || o != null) list.Add(d);
            return list;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { foreach (Delegate d in PrepareInvoke()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in PrepareInvoke()) ((UnityAction<T0>)d)(arg0); }
    }
}
