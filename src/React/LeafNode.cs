using System;
using System.Collections.Generic;
using UnityEngine;

namespace React
{
    /// <summary>
    /// Unity stores serialized enums as integers, so reordering members changes saved data.
    /// </summary>
    [Serializable]
    public enum MutationPolicy
    {
        MoveToTop,
        MoveToBottom
    }

    public enum NodeResult
    {
        Continue,
        Running = Continue,
        Failure,
        FAILED = Failure,
        Success,
        SUCCEED = Success
    }

    [Serializable]
    public enum ParallelPolicy
    {
        FailIfOneFails,
        SucceedIfOneSucceeds
    }

    /// <summary>
    /// The base of every node of a behaviour tree. A node is decoded from its reactable's json
    /// with its public fields, bound to the Reactor that runs it by Init, and run step by step
    /// through the enumerator of GetNodeTask: each step yields Continue while the node is still
    /// running, then Success or Failure.
    /// </summary>
    public class LeafNode
    {
        /// <summary>
        /// A disabled node fails at once without running its task.
        /// </summary>
        public bool enabled = true;

        [NonSerialized]
        private Reactor m_reactor;

        /// <summary>
        /// The object of the Reactor running the tree; null before Init.
        /// </summary>
        public GameObject gameObject
        {
            get { return m_reactor != null ? m_reactor.gameObject : null; }
        }

        public virtual void Init(Reactor r)
        {
            m_reactor = r;
        }

        /// <summary>
        /// Stops a running task so the next one starts from its beginning.
        /// </summary>
        public virtual void Abort()
        {
        }

        public virtual IEnumerator<NodeResult> NodeTask()
        {
            yield return NodeResult.Failure;
        }

        public IEnumerator<NodeResult> GetNodeTask()
        {
            if (!enabled)
            {
                return _DisabledTask();
            }
            return NodeTask();
        }

        private static IEnumerator<NodeResult> _DisabledTask()
        {
            yield return NodeResult.Failure;
        }
    }
}
