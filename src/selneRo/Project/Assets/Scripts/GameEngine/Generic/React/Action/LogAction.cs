/*
 * Behaviour-tree leaf holding a message and a Unity LogType; NodeTask returns Success immediately,
 * and ToString shows both values.
 */
using System;
using System.Collections.Generic;
using React;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("输出log行为")]
    public class LogAction : LeafNode
    {
        [ReactVar]
        public string Message;
        public LogType Type;


        public override IEnumerator<NodeResult> NodeTask()
        {
            yield return NodeResult.Success;
        }


        public override string ToString()
        {
            return String.Format("[Action] 使用 {0} 输出信息 \" {1} \"", Type, Message);

        }
    }
}
