using System;
using System.Collections.Generic;

namespace React
{
    /// <summary>
    /// A node with one child. Init and Abort reach the child; the task runs the child and ends
    /// with its result.
    /// </summary>
    public class DecoratorNode : LeafNode
    {
        public LeafNode Child;

        public override void Init(Reactor r)
        {
            base.Init(r);
            if (Child != null)
            {
                Child.Init(r);
            }
        }

        public override void Abort()
        {
            base.Abort();
            if (Child != null)
            {
                Child.Abort();
            }
        }

        public override IEnumerator<NodeResult> NodeTask()
        {
            if (Child == null)
            {
                yield return NodeResult.Failure;
                yield break;
            }
            IEnumerator<NodeResult> task = Child.GetNodeTask();
            while (task.MoveNext())
            {
                yield return task.Current;
                if (task.Current != NodeResult.Continue)
                {
                    yield break;
                }
            }
        }
    }
}
