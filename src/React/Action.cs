using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace React
{
    /// <summary>
    /// Runs a task method of a behaviour on the reactor's object, named by functionName (such as
    /// ReactLevelBehaviour.StartCombatBattle): a public method without arguments that returns the
    /// steps of its task. It fails when no behaviour of the object has that method.
    /// </summary>
    [ReactNode]
    public class Action : LeafNode
    {
        public string functionName;

        public override IEnumerator<NodeResult> NodeTask()
        {
            IEnumerator<NodeResult> task = Condition.Invoke(gameObject, functionName) as IEnumerator<NodeResult>;
            if (task == null)
            {
                yield return NodeResult.Failure;
                yield break;
            }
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
