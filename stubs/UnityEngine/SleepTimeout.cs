// Stand-in for Unity's SleepTimeout (UnityEngine): the screen sleep settings.
namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
