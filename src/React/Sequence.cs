using System.Collections.Generic;

namespace React
{
    /// <summary>
    /// Runs its children one after another: it goes on to the next child when one succeeds, fails
    /// as soon as one fails, and succeeds when the last one has succeeded.
    /// </summary>
    [ReactNode]
    public class Sequence : LeafNode
    {
        public List<LeafNode> children = new List<LeafNode>();

        public override void Init(Reactor r)
        {
            base.Init(r);
            for (int i = 0; i < children.Count; i++)
            {
                children[i].Init(r);
            }
        }

        public override void Abort()
        {
            base.Abort();
            for (int i = 0; i < children.Count; i++)
            {
                children[i].Abort();
            }
        }

        public override IEnumerator<NodeResult> NodeTask()
        {
            for (int i = 0; i < children.Count; i++)
            {
                IEnumerator<NodeResult> task = children[i].GetNodeTask();
                NodeResult result = NodeResult.Failure;
                while (task.MoveNext())
                {
                    result = task.Current;
                    if (result != NodeResult.Continue)
                    {
                        break;
                    }
                    yield return NodeResult.Continue;
                }
                if (result != NodeResult.Success)
                {
                    yield return NodeResult.Failure;
                    yield break;
                }
            }
            yield return NodeResult.Success;
        }
    }
}
