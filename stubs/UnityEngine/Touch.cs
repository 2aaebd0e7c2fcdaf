// Stand-in for Unity's Touch (UnityEngine): one finger on the screen this frame.
namespace UnityEngine
{
    public struct Touch
    {
        internal TouchPhase m_Phase;

        public TouchPhase phase { get { return m_Phase; } }
    }
}
