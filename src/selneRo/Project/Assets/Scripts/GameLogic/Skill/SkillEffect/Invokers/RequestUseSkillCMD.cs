/*
 * Makes the raiser cast another of its own skills, chosen by the effect's skill id parameter, from
 * inside an effect. The command finds the raiser's skill model and refuses in PVP combat. It then
 * either only sets the skill level (type 1) or makes sure the skill has a level and casts it (type
 * 2). Casting builds a new forced-release SkillParam shaped by the skill's operation type and
 * passes it to UseHeroSkillHelper.RequestUseSkill, optionally turning the raiser 180 degrees
 * first.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameData.Charactor;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using xGameUtility;
using System.Linq;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
   /// <summary>
   /// 主动条件触发技能的命令，必须设置 - 1
   /// Parameter0: 技能等级类型， 1-设置为指定等级， 2- 累积技能值
   /// Parameter1: 技能ID
   /// Parameter2: 技能等级
   /// Parameter3: 固定触发标记 1 表示触发条件指定处于死亡状态也能执行
   /// Parameter4: 固定向后方向释放 1表示向后方向释放
   /// </summary>
    class RequestUseSkillCmd : AutoSkillEffectInvokerCmd<RequestUseSkillCmd>
    {
        public RequestUseSkillCmd()
        {
        }
       
        /// <summary>
        /// Always true, so invocation is never filtered here.
        /// </summary>
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if(null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            // An empty target list gets the raiser added, which changes the caller's list.
            if (param.listTarget.Count <= 0)
            {
                param.listTarget.Add(param.raiser);
            }
            int type = data.GetParam(0);
            int skillID = data.GetParam(1);
            bool ignoreDead = data.GetParam(3) == 1;

            // Returns false when the raiser has no model for this skill id, before any level is
            // changed.
            Actor.HeroSkillModel model = param.raiser.GetSkillModelBySkillID(skillID);
            if (null == model)
            {
                return false;
            }
            #region 好多地方都用了这个判断，不同灭了
            // In PVP combat nothing happens, neither the level change nor the cast.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return false;
            }

            #endregion

            // Type 1 only sets the level to parameter 2 and returns true without casting.
            if (type == 1)
            {
                int level = data.GetParam(2);
                if (level != model.level.Value)
                {
                    model.level.Value = level;
                }
            }
            else if(type == 2)
            {
                // A skill at level 0 is raised to 1 before casting. The raise stays even if a
                // later check returns false.
                if (model.level.Value == 0)
                {
                    model.level.Value = 1;
                }

                LevelEventFSMController ctrl = param.raiser.GetController<LevelEventFSMController>();
                if(null == model.Model || null == model.LevelModel)
                {
                    return false;
                }

                // When parameter 3 is not 1, casting needs a LevelEventFSMController whose state
                // value does not exceed Status.eStatus.Dead.
                if (!ignoreDead )
                {
                    if (null == ctrl || ctrl.CurrentState > (int)Status.eStatus.Dead)
                    {
                        return false;
                    }
                }
                if (model.Model.OprationType == SkillModelDefine.ESkillOperationType.DIRECTION)
                {
                    // Direction skills need a living raiser with a current enemy. The new request
                    // targets that enemy and keeps the original param.loc as its target location.
                    if (param.raiser.Alive.Value && null != param.raiser.CurrentEnemy)
                    {
                         SkillParam newParam = SkillParam.AutoCreate();
                         newParam.raiser = param.raiser;
                         newParam.listTarget.Add(param.raiser.CurrentEnemy);
                         newParam.loc = param.raiser.transform.position;
                         newParam.Targetloc = param.loc;
                         newParam.ForceRelease = true;
                        if(data.GetParam(4)==1)
                        {
                            // The turn comes before the request so that the cast starts from the
                            // new facing.
                            RotateToAngle(param.raiser, 180);
                        }
                        // The request's result is ignored; the method returns true either way.
                        if(UseHeroSkillHelper.RequestUseSkill(param.raiser.TeamID, skillID, newParam))
                        {

                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (model.Model.OprationType == SkillModelDefine.ESkillOperationType.DRAGABLE)
                {

                    // Dragable skills target the raiser itself and do not check whether it is
                    // alive.
                    SkillParam newParam = SkillParam.AutoCreate();
                    newParam.raiser = param.raiser;
                    newParam.listTarget.Add(param.raiser);
                    newParam.loc = param.raiser.transform.position;
                    newParam.Targetloc = param.loc;
                    newParam.ForceRelease = true;
                    if (data.GetParam(4) == 1)
                    {
                        RotateToAngle(param.raiser, 180);
                    }

                    if (UseHeroSkillHelper.RequestUseSkill(param.raiser.TeamID, skillID, newParam))
                    {
                    }
                }
                else
                {
                    // Any other operation type returns false. A type other than 1 or 2 does
                    // nothing and reaches the final return true.
                    return false;
                }
            }    
            return true;
        }

        /// <summary>
        /// 人物转动指定角度数
        /// </summary>
        /// <param name="raiser"></param>
        /// <param name="angle"></param>
        private void RotateToAngle(DynamicCharactor raiser, int angle)
        {
            // Adds the angle to the raiser's facing by rotating its transform around its local up
            // axis, then passes the new rotation to RotateMove. With angle 180, a raiser facing 30
            // degrees ends up facing 210.
            float tempAngle;
            Vector3 forwardAngle = raiser.Skilltransform.rotation.eulerAngles;
            tempAngle = forwardAngle.y;
            raiser.Skilltransform.rotation.eulerAngles = new Vector3(raiser.Skilltransform.rotation.eulerAngles.x, tempAngle + angle, raiser.Skilltransform.rotation.eulerAngles.z);
            raiser.transform.Rotate(Vector3.up, angle, Space.Self);
            raiser.RotateMove(raiser.transform.rotation, true);
        }
    }
}
