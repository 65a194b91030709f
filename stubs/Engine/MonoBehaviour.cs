// Stand-in for the engine's scripting base (MonoBehaviour) and coroutines: StartCoroutine runs a
// routine to its first yield at once, then the frame loop resumes it as each yield instruction allows.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.Root == routine) c.done = true; }
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting { get { return false; } }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float s) { until = Time.realtimeSinceStartup + s; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> p) { predicate = p; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> p) { predicate = p; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal bool done;
        float waitUntil = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Root = routine; stack.Push(routine); }

        internal bool Ready { get { return !done && Time.time >= waitUntil; } }

        // Runs the routine to its next yield; a CustomYieldInstruction it yields runs as a nested routine.
        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds w) { waitUntil = Time.time + w.seconds; return; }
                if (y is IEnumerator e2) { stack.Push(e2); continue; }
                // Any other yielded value resumes the routine on the next frame here, including a
                // Coroutine returned by StartCoroutine. Unity instead waits for a yielded
                // Coroutine to finish first.
                return;
            }
            done = true;
        }
    }
}
