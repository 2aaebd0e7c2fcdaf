// Stand-in for Unity's WWW (UnityEngine): an HTTP request.
namespace UnityEngine
{
    public class WWW
    {
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
    }
}
