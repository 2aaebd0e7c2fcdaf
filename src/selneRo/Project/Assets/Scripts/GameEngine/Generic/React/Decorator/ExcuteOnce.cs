/*
 * A decorator that runs its child's task, passes on Continue while the child runs, and disables
 * itself before passing on the child's first Success or Failure. Abort re-enables it, so the child
 * can run again after an abort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Decorator
{
    [ReactNode()]
    [xReactNode("仅执行一次装饰器")]
    public class ExcuteOnce : DecoratorNode
    {
        public override IEnumerator<NodeResult> NodeTask()
        {
            IEnumerator<NodeResult> task = Child.GetNodeTask();
            while (task.MoveNext())
            {
                NodeResult t = task.Current;
                // Continue is passed on at each step without changing enabled.
                if (t == NodeResult.Continue)
                {
                    yield return NodeResult.Continue;
                    continue;
                }
                else if (t == NodeResult.Failure)
                {
                    // Disabling happens before the result is yielded, so the node is already off
                    // even if the caller stops iterating after this yield.
                    enabled = false;

                    yield return NodeResult.Failure;

                    yield break;
                }
                else if(t == NodeResult.Success)
                {
                    enabled = false;

                    yield return NodeResult.Success;

                    yield break;
                }
            }
        }

        /// <summary>
        /// The base abort runs first, and the node is then re-enabled.
        /// </summary>
        override public void Abort()
        {
            base.Abort();
            enabled = true;
        }

        override public string ToString()
        {
            return "执行一次子节点";
        }
    }
}
