using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;

namespace React
{
    /// <summary>
    /// Runs the behaviour tree of its reactable on its object. The tree (a Root from the
    /// ReactableLib pool) is taken and bound when the reactor first runs; one step of it is taken
    /// every tickDuration seconds (every frame at 0), and a finished tree starts again from its
    /// beginning. A disabled reactor takes no steps.
    /// </summary>
    public class Reactor : MonoBehaviour
    {
        public enum ReactorType
        {
            Reactor_Behaviour,
            RIGID = Reactor_Behaviour,
            RT_PASSIVE,
        }

        public ReactorType type;
        public Reactable reactable;
        public float tickDuration;

        private Root m_root;
        private Reactable m_rootReactable;
        private IEnumerator<NodeResult> m_task;
        private float m_fTickTime;

        /// <summary>
        /// Stops the running tree and gives it back to the pool; bRestart takes a tree of the
        /// current reactable at once, otherwise one is taken when the reactor next runs.
        /// </summary>
        public void RestBehaviour(bool bRestart)
        {
            _ReleaseTree();
            if (bRestart)
            {
                _TakeTree();
            }
        }

        private void Update()
        {
            if (m_root == null || m_rootReactable != reactable)
            {
                _ReleaseTree();
                if (!_TakeTree())
                {
                    return;
                }
            }

            if (tickDuration > 0)
            {
                m_fTickTime += Time.deltaTime;
                if (m_fTickTime < tickDuration)
                {
                    return;
                }
                m_fTickTime = 0;
            }

            if (m_task == null)
            {
                m_task = m_root.GetNodeTask();
            }
            if (!m_task.MoveNext() || m_task.Current != NodeResult.Continue)
            {
                m_task = null;
            }
        }

        private void OnDestroy()
        {
            _ReleaseTree();
        }

        private bool _TakeTree()
        {
            if (reactable == null)
            {
                return false;
            }
            m_root = ReactableLib.GetInstance().GetRoot(reactable);
            if (m_root == null)
            {
                return false;
            }
            m_rootReactable = reactable;
            m_root.Init(this);
            m_task = null;
            m_fTickTime = 0;
            return true;
        }

        private void _ReleaseTree()
        {
            if (m_root != null)
            {
                ReactableLib.GetInstance().RecycleRoot(m_rootReactable, m_root);
            }
            m_root = null;
            m_rootReactable = null;
            m_task = null;
        }
    }
}
