// Stand-in for Unity's coroutine types (UnityEngine): Coroutine and the yield instructions, run by
// PlayerLoop on simulated time, headless.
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
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal bool done;

        internal void Wait(object instruction)
        {
            wait = instruction;
            if (instruction is WaitForSeconds s)
                until = Time.time + s.seconds;
            else if (instruction is WaitForSecondsRealtime r)
                until = Time.realtimeSinceStartup + r.waitTime;
        }

        /// <summary>Whether the coroutine may go on in the Update phase of this frame.</summary>
        internal bool Ready()
        {
            switch (wait)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    // A tolerance of 1e-5 lets a wait end on the frame whose time lands just short
                    // of the target through float rounding.
                    return Time.time >= until - 1e-5f;
                case WaitForSecondsRealtime _:
                    return Time.realtimeSinceStartup >= until - 1e-5f;
                // Ready is always false for these two, whereas Unity resumes them later in the
                // same frame: after rendering, or after the physics step.
                case WaitForEndOfFrame _:
                case WaitForFixedUpdate _:
                    return false;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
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
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        readonly float end;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            end = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < end - 1e-5f; } }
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

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        /// <summary>
        /// The progress value jumps from 0.9 straight to 1 when Complete runs, where Unity's rises
        /// as the loading goes on.
        /// </summary>
        public float progress { get { return done ? 1f : 0.9f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            done = true;
            completed?.Invoke(this);
        }
    }
}
