/*
 * Base for level behaviour-tree leaf nodes that act on a level trigger. Subclasses call _InitParam
 * at the start of their task and, when it succeeds, read shared trigger state, such as the current
 * target character, through m_Trigger.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition;

namespace React
{
    /// <summary>
    /// 关卡节点，包含各种对关卡表现和游戏逻辑的操作
    /// </summary>
    public class LevelNode : LeafNode
    {
        //触发器数据
        protected LevelTriggerData m_Trigger = null;

        //初始化触发器
        protected virtual bool _InitParam()
        {
            if (null == m_Trigger)
            {

                // The trigger is looked up by this GameObject's instance ID and cached, so later
                // calls skip the lookup. If none is registered, the component disables itself and
                // the call reports false.
                m_Trigger = LevelTriggerDataManager.GetInstance().FindTrigger(gameObject.GetInstanceID());
                if (null == m_Trigger)
                {
                    enabled = false;
                    return false;
                }
            }
            return true;
        }

    }
}
