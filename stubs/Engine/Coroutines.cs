// Stand-in for UnityEngine's coroutines, yield instructions and AsyncOperation: what a coroutine may wait on, and how it is resumed.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine: its routine and what it waits on.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private object wait;
        private int readyFrame;
        private float readyTime;

        // Finished or stopped.
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs the routine to its next yield and notes what it waits on.
        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Report(e);
                done = true;
                return;
            }
            if (!more)
            {
                done = true;
                return;
            }
            wait = routine.Current;
            // WaitForEndOfFrame yielded before the end of this frame resumes at its end; anything else in a later frame.
            readyFrame = wait is WaitForEndOfFrame && !Host.inEndOfFrame ? Host.frame : Host.frame + 1;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
            {
                readyTime = Time.time + seconds.seconds;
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
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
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
    }
}
