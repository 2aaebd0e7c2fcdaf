// Stand-in for Unity's WaitForSeconds (UnityEngine): a coroutine waits this many seconds of game time.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
