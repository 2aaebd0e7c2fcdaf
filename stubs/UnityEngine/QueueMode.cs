// Stand-in for Unity's QueueMode (UnityEngine): when a queued animation starts.
namespace UnityEngine
{
    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }
}
