/*
 * Behaviour-tree action that makes a given character the active hero of its own team. It looks the
 * character up by HeroInstanceID and fails unless it exists and has the HERO role. It then stores
 * the character in LevelInfoManager as the active hero of the team the character belongs to, not
 * of a team set on the node. When that team is the player's, it raises a camera focus event on the
 * character before succeeding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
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

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
    /// <summary>
    /// 设置激活英雄当前激活英雄行为
    /// </summary>
    [global::React.ReactNode, xReactNode("设置激活英雄")]
    public class SetTeamActiveHeroAction : LevelNode
    {
        [global::React.ReactVar("英雄实例ID")]
        public int HeroInstanceID;

        public override IEnumerator<NodeResult> NodeTask()
        {
            //获取这个英雄
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(HeroInstanceID);
            // Both checks disable this component before yielding Failure and ending the task.
            if (null == actor)
            {
                enabled = false;
                yield return NodeResult.Failure;
                yield break;
            }
            //判定
            if (actor.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO)
            {
                enabled = false;
                yield return NodeResult.Failure;
                yield break;
            }
            //设置激活英雄
            LevelInfoManager.GetInstance().SetTeamActiveHeroID(actor.TeamID, actor.InstanceID);            
            //通知相机
            if (actor.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
            {
                // Only heroes on the player's team move the camera; the character is the event
                // sender and no extra arguments are passed.
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, actor, null);
            }
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action]设置索引为{0}的英雄为队伍激活英雄", HeroInstanceID);
        }
    }
}
