// Stand-in for Unity's coroutine types (Coroutine, YieldInstruction, WaitForSeconds, ...) and the engine's
// scheduler for coroutines and Invoke, advanced by EngineHost's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Phase phase;
        internal float resumeAt;
        internal Coroutine waitFor;
        internal int advancedFrame;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static void Reset() { running.Clear(); invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObjectField.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in running.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; running.Remove(c); }
        }

        // Runs the coroutine until its next wait; nested enumerators run inside it.
        static void Advance(Coroutine c)
        {
            c.waitFor = null; c.resumeAt = 0; c.phase = Coroutine.Phase.Update; c.advancedFrame = Time.frameCount;
            while (!c.done && c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
                if (top is CustomYieldInstruction) return;
                switch (top.Current)
                {
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; return;
                    case WaitForFixedUpdate _: c.phase = Coroutine.Phase.Fixed; return;
                    case WaitForEndOfFrame _: c.phase = Coroutine.Phase.EndOfFrame; return;
                    case Coroutine inner: if (inner.done) continue; c.waitFor = inner; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: return;
                }
            }
            c.done = true;
            running.Remove(c);
            foreach (var waiting in running.ToArray())
                if (waiting.waitFor == c) Advance(waiting);
        }

        // Resumes the coroutines waiting for this point of the frame.
        internal static void Tick(Coroutine.Phase phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done || c.phase != phase || c.owner.destroyed) continue;
                if (phase != Coroutine.Phase.EndOfFrame && c.advancedFrame == Time.frameCount) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (c.resumeAt > Time.time) continue;
                Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        internal static void TickInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                Messages.Call(i.owner, i.method);
            }
        }
    }
}
