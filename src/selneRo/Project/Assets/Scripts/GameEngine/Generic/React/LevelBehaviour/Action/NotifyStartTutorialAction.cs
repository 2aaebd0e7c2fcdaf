/*
 * Level-script node that signals the tutorial to start. In the scene named "Tutorial" it sends
 * OnNotifyStartCreate to the "UI Root (2D)" object. In any other scene it sets the
 * m_BattleTeachStart flag instead, then yields Success.
 */
using System.Collections;
using System.Collections.Generic;

using React;
using xGameUtility;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
    [global::React.ReactNode]
    [xReactNode("通知GuilderCreate开始播放教程")]
    public class NotifyStartTutorialAction : LevelNode
    {
        public NotifyStartTutorialAction()
        {
        }

        public override IEnumerator<NodeResult> NodeTask()
        {
            // The scene name chooses the route: direct messaging in the tutorial scene, a shared
            // flag elsewhere.
            if (Application.loadedLevelName == "Tutorial")
            {
                GameObject uiRoot = GameObject.Find("UI Root (2D)");
                uiRoot.SendMessage("OnNotifyStartCreate");
            }
            else
            {
                // Other code reading this flag sees the tutorial start instead of a direct
                // message.
                LevelInfoManager.GetInstance().m_BattleTeachStart.Value = true;
            }
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action]通知GuilderCreate开始播放教程");
        }
    }
}
