// Stand-in for Unity's coroutine types (Unity engine): Coroutine, WaitForSeconds (scaled time), WaitForEndOfFrame, AsyncOperation.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
    }
}
