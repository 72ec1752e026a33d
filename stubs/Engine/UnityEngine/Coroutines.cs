// Stand-in for UnityEngine's coroutine types: YieldInstruction, CustomYieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame (the next pass, as nothing is drawn), WaitForSecondsRealtime, WaitUntil, WaitWhile; and the scheduler that
// resumes coroutines after Update each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished, stopped;
        object waitingFor;
        int readyFrame;
        float readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            if (finished || stopped) return;
            stopped = true;
            Coroutines.Remove(this);
        }

        bool Ready()
        {
            if (Time.frameCount < readyFrame) return false;
            object w = waitingFor;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= readyTime;
            if (w is IEnumerator) return !((IEnumerator)w).MoveNext();   // CustomYieldInstruction (WaitUntil, WWW...)
            if (w is Coroutine) return ((Coroutine)w).finished;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        internal void TryResume()
        {
            if (finished || stopped) return;
            if (owner.destroyed || !owner.go.IsLive) { Stop(); return; }
            bool ready;
            try { ready = Ready(); }
            catch (Exception e) { Debug.LogException(e, "a coroutine of " + owner.GetType().Name); Finish(); return; }
            if (ready) Run();
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        internal void Run()
        {
            waitingFor = null;
            while (!finished && !stopped)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, "coroutine " + top.GetType().Name + " of " + owner.GetType().Name);
                    Finish();
                    return;
                }
                if (stopped) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is CustomYieldInstruction)
                {
                    if (!((CustomYieldInstruction)y).keepWaiting) continue;
                    Wait(y, Time.frameCount + 1);
                    return;
                }
                if (y is WaitForSeconds)
                {
                    readyTime = Time.time + ((WaitForSeconds)y).seconds;
                    Wait(y, Time.frameCount + 1);
                    return;
                }
                if (y is Coroutine)
                {
                    if (((Coroutine)y).finished) continue;
                    Wait(y, 0);
                    return;
                }
                if (y is AsyncOperation)
                {
                    if (((AsyncOperation)y).isDone) continue;
                    Wait(y, 0);
                    return;
                }
                if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                // null, a number or anything else: the next frame
                Wait(null, Time.frameCount + 1);
                return;
            }
        }

        void Wait(object what, int frame)
        {
            waitingFor = what;
            readyFrame = frame;
        }

        void Finish()
        {
            finished = true;
            Coroutines.Remove(this);
            Coroutines.ResumeWaitersOf(this);
        }

        internal bool IsWaitingFor(Coroutine c) { return ReferenceEquals(waitingFor, c); }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            owner.coroutines.Add(c);
            c.Run();
            return c;
        }

        internal static void Remove(Coroutine c)
        {
            running.Remove(c);
            c.owner.coroutines.Remove(c);
        }

        // A coroutine that waited for another one goes on as soon as that one ends, in the same frame.
        internal static void ResumeWaitersOf(Coroutine done)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.IsWaitingFor(done)) c.TryResume();
        }

        // After Update: resume every coroutine whose wait is over.
        internal static void ResumeAll()
        {
            foreach (Coroutine c in running.ToArray()) c.TryResume();
        }
    }
}
