// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb != null && !m_Destroyed) Lifecycle.Refresh(mb);
            }
        }
    }
}
