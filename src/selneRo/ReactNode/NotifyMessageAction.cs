/*
 * Broadcasts the configured text as a combat message through the level event manager, then reports
 * Success.
 */
using UnityEngine;
using System.Collections;
using React;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.ReactNode
{
    [ReactNode]
    [xReactNode("通知消息")]
    public class NotifyMessageAction : SceneNode
    {
        [ReactVar]
        public string msg;

        /// <summary>
        /// Reused across runs; Msg is overwritten before each raise, and msg is passed along
        /// unchecked.
        /// </summary>
        NotifyMsgArgs m_arg = new NotifyMsgArgs();

        public override IEnumerator<NodeResult> NodeTask()
        {
            m_arg.Msg = msg;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_NOTIFY_MESSAGE, null, m_arg);
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] {0}", msg);
        }
    }
}
