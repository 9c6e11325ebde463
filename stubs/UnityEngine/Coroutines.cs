// Stand-in for the engine (UnityEngine): coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private readonly IEnumerator routine;
        internal bool finished;
        internal object current;
        internal int yieldFrame;
        internal bool yieldedAtEndOfFrame;
        internal float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator e) => ReferenceEquals(routine, e);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            waitUntil = Time.realtimeSinceStartup + time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting => Time.realtimeSinceStartup + 1e-5f < waitUntil;
    }

    /// <summary>An operation that finishes over later frames, such as loading a scene.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool done;

        public bool isDone => done;

        public float progress { get; internal set; }

        public int priority { get; set; }

        internal void Finish()
        {
            if (done) return;
            progress = 1f;
            done = true;
        }
    }
}
