/*
 * Raises the large combat notice for the configured id, filtered by scene. NodeTask writes
 * noticeId into a reused args object and raises the notice event unless a teaching scene blocks
 * it. It reports Success even when nothing is raised.
 */
using UnityEngine;
using System.Collections;
using React;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.ReactNode
{
    [xReactNode("通知消息（大）")]
    [ReactNode]
    public class NoticeMessageAction : SceneNode
    {
        [ReactVar]
        public int noticeId;

        NoticeMsgArgs m_arg = new NoticeMsgArgs();

        public override IEnumerator<NodeResult> NodeTask()
        {

            // Set before the scene check, so the args hold the latest id even when no event goes
            // out.
            m_arg.Id = noticeId;
            // In the two teaching scenes, only notice 10029 is raised; in every other scene, any
            // id goes through.
            if (
                (Application.loadedLevelName != "Teaching"
                && Application.loadedLevelName != "3v3Teach")
                || noticeId == 10029)//10029是购买装备之后的消息提示
            {
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_NOTICE_MESSAGE, null, m_arg);
            }
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] {0}", noticeId);
        }
    }
}
