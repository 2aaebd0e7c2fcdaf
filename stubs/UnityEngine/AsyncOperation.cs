// Stand-in for Unity's AsyncOperation (UnityEngine): a level load that finishes on a later frame; a coroutine can wait on it.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        bool m_AllowSceneActivation = true;

        public bool isDone { get { return m_IsDone; } }

        // while false the load is held back before the level is switched
        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }
    }
}
