// Stand-in for Unity's Touch (UnityEngine): one finger on the screen this frame.
namespace UnityEngine
{
    public struct Touch
    {
        public TouchPhase phase { get; }
    }
}
