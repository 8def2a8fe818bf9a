// Stand-in for the Unity engine: Coroutine, YieldInstruction and WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the values a coroutine can yield to wait.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits that many seconds of the player loop's clock.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested to its end)
    /// and what it waits for: the next frame, the clock, or another coroutine.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        /// <summary>
        /// Every coroutine not yet finished, oldest first.
        /// </summary>
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int readyFrame;
        private double resumeAt;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>
        /// Runs until the next wait; an exception is logged and ends the coroutine. When it ends,
        /// the coroutines waiting for it go on at once.
        /// </summary>
        internal void Step()
        {
            waitFor = null;
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e, owner);
                    return;
                }
                if (done)
                {
                    return;
                }
                object yielded = moved ? top.Current : stack.Pop();
                if (!moved || (yielded is Coroutine finished && finished.done))
                {
                    continue;
                }
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = yielded as Coroutine;
                readyFrame = PlayerLoop.FrameCount + 1;
                resumeAt = yielded is WaitForSeconds wait ? PlayerLoop.Clock + wait.seconds : 0;
                return;
            }
            done = true;
            foreach (Coroutine waiting in Running.ToArray())
            {
                if (waiting.waitFor == this && !waiting.done)
                {
                    waiting.Step();
                }
            }
        }

        private bool Ready => waitFor != null ? waitFor.done : PlayerLoop.FrameCount >= readyFrame && PlayerLoop.Clock + 1e-6 >= resumeAt;

        /// <summary>
        /// Resumes every coroutine whose wait is over; those of destroyed or inactive objects stop.
        /// </summary>
        internal static void Tick()
        {
            foreach (Coroutine co in Running.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy))
                {
                    co.done = true;
                }
                else if (!co.done && co.Ready)
                {
                    co.Step();
                }
            }
            Running.RemoveAll(co => co.done);
        }
    }
}
