/*
 * Sends the configured time to the combat wave-timer event and reports Success without waiting.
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
    [xReactNode("通知时间")]
    [ReactNode]
    public class NotifyTimeAction : SceneNode
    {
        /// <summary>
        /// Whole seconds per the node's label; fractions cannot be set.
        /// </summary>
        [ReactVar]
        public int time;


        TimeArgs m_arg = new TimeArgs();

        public override IEnumerator<NodeResult> NodeTask()
        {
            // The args object is shared across runs, so each raise carries the latest value.
            m_arg.time = this.time;
            // No sender actor is given; only the time in the args reaches listeners.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_NOTIFY_WAVETIME, null, m_arg);

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] {0}s", time);
        }
    }
}
