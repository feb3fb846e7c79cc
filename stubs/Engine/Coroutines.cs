// Stand-in for UnityEngine's coroutines, yield instructions and AsyncOperation: what a coroutine may wait on, and how it is resumed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine: a stack of routines (a yielded IEnumerator runs nested) and what the top one waits on.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private object wait;
        private int readyFrame;
        private float readyTime;

        // Finished or stopped.
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        // Runs the routine to its next yield and notes what it waits on.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Host.Report(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    routines.Pop();
                    done = routines.Count == 0;
                    continue;
                }
                IEnumerator nested = top.Current as IEnumerator;
                if (nested != null)
                {
                    routines.Push(nested);
                    continue;
                }
                wait = top.Current;
                // WaitForEndOfFrame yielded before the end of this frame resumes at its end; anything else in a later frame.
                readyFrame = wait is WaitForEndOfFrame && !Host.inEndOfFrame ? Host.frame : Host.frame + 1;
                WaitForSeconds seconds = wait as WaitForSeconds;
                if (seconds != null)
                {
                    readyTime = Time.time + seconds.seconds;
                }
                return;
            }
        }

        // Whether it may go on in this pass of the frame (the end-of-frame pass or the one after Update).
        internal bool Ready(bool endOfFrame)
        {
            if (done || Host.frame < readyFrame || (wait is WaitForEndOfFrame) != endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                // The clock counts in thirtieths, so a small margin keeps a whole number of frames.
                return Time.time + 0.0001f >= readyTime;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).done;
            }
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A scene load; done on the frame after it starts.
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;

        public bool isDone { get; internal set; }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }
}
