// Stand-in for UnityEngine's yield instructions and AsyncOperation: what a coroutine may wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine, as the coroutine runner hands it back.
    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine()
        {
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
        public bool isDone { get; internal set; }
    }
}
