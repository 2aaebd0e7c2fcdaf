/*
 * Makes the raiser sprint to one of its own helper AI characters near each target, then invokes a
 * follow-up skill effect on the raiser. For each target up to MaxCounter, an AI manager filter
 * keeps characters of the configured AI class whose context is the raiser and that are within
 * range of the target, with extra placement rules when parameter 9 is 0. The first non-null match
 * becomes the sprint destination, which is added to the raiser as an ABL_SPRINT abnormal. The
 * effect named by parameter 8 is then invoked with a fresh SkillParam targeting the raiser.
 */
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo;
    using selneRo.Project.Assets.Scripts.AIObject;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.SkillEffect;
    using xGameEngine.Charactor;
    using xGameUtility;
    using xGameUtility.Helper;

    internal class HuangZiSprintEffectCmd : AutoSkillEffectInvokerCmd<HuangZiSprintEffectCmd>
    {
        /// <summary>
        /// GetActorByFilterFun fills this list, and it is cleared before and after each target, so
        /// no match carries over between targets or calls.
        /// </summary>
        private List<AICharactor> m_tempList = new List<AICharactor>();

        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (param.raiser == null)
            {
                return false;
            }
            // With no targets, the raiser itself is added to the caller's list and becomes the
            // reference point for the range check.
            if (param.listTarget.Count <= 0)
            {
                param.listTarget.Add(param.raiser);
            }
            int index = 0;
            int count = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            int AIroleid = data.GetParam(0);
            // One object is reused for every target, so fields written inside the loop, such as
            // animName, persist into later passes. MaxDistance is reset from parameter 2 at the
            // top of each pass, before the filter reads it.
            SpriteActionArgs arg = new SpriteActionArgs();
            while (index < count)
            {
                arg.instEffect = SkillEffectDataDefine.EInstEffectType.ST_SPRITE;
                arg.Speed = data.GetParam(1);
                arg.MaxDistance = data.GetParam(2);
                arg.IsAccoss = 1;
                arg.targetintance = data.GetParam(3);
                arg.IsEffect = data.GetParam(4);
                arg.Value1 = data.GetParam(5);
                arg.Value2 = data.GetParam(6);
                arg.Value3 = data.GetParam(7);
                if (data.GetParam(9) != 0)
                {
                    arg.animName = "attack3_2";
                }
                m_tempList.Clear();
                // The filter keeps characters of AI class parameter 0 whose context is the raiser.
                // Distance is measured between collider bounds at the target's height.
                AICharactorManger.GetInstance().GetActorByFilterFun(new CharactorManager<AICharactor>.TActorFilterFun(charactor =>
                {
                    if (charactor.staticData.UniqueAIObjClass != AIroleid)
                        return false;
                    if (charactor.GetContext() == null)
                        return false;
                    if (charactor.GetContext().InstanceID != param.raiser.InstanceID)
                        return false;
                    Vector3 newPos;
                    Vector3 oldPos = charactor.transform.position;
                    newPos = new Vector3(oldPos.x, param.listTarget[index].transform.position.y, oldPos.z);
                    float distance = xGameObjectUtility.DistanceWithBound(newPos, charactor.colliderRaidus,
                        param.listTarget[index].transform.position, param.listTarget[index].colliderRaidus);
                    // Out-of-range helpers are rejected, except in PVP mode when parameter 9 is
                    // nonzero.
                    if (distance > arg.MaxDistance)
                    {
                        if ((TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
                            || data.GetParam(9) == 0)
                            return false;
                    }
                    // When parameter 9 is 0, a helper must also sit within 2 units of the point
                    // `distance` ahead of the target. Example: a target at the origin facing +z
                    // with distance 5 gives the point (0, 0, 5), and a helper at (1, 0, 5.5) is
                    // about 1.12 away, so it passes.
                    if (data.GetParam(9) == 0)
                    {
                        Vector3 dir = param.listTarget[index].transform.forward;
                        // Sparring monsters use their transform's forward direction; all other
                        // targets use the yaw of Skilltransform.
                        if (param.listTarget[index].AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.MONSTER_SPARRING)
                        {
                            dir = Quaternion.AngleAxis(param.listTarget[index].Skilltransform.rotation.eulerAngles.y, Vector3.up) * (new Vector3(0, 0, 1));
                        }
                        Vector3 newTarget = param.listTarget[index].transform.position + dir * distance;
                        if (Vector3.Distance(newTarget, newPos) > 2.00f)
                            return false;
                    }
                    return true;
                }), m_tempList);
                // If no helper is found, the whole effect ends with false, skipping later targets
                // and the follow-up effect.
                if (m_tempList.Count <= 0)
                {
                    return false;
                }
                for (int i = 0; i < m_tempList.Count; i++)
                {
                    // Only the first non-null helper is used. The sprint goes to its position at
                    // the target's height over 0.5 s, and MaxDistance becomes that point's
                    // distance from the target.
                    AICharactor helperActor = m_tempList[i];
                    if (helperActor != null)
                    {
                        arg.IsTartget = 1;
                        arg.fMaxTime = 0.5f;
                        arg.targetLoc = new Vector3(helperActor.transform.position.x, param.listTarget[index].transform.position.y, helperActor.transform.position.z);
                        arg.MaxDistance = Vector3.Distance(arg.targetLoc, param.listTarget[index].transform.position);
                        arg.Abnormal = AbnormalActionDefine.AbnormalType.ABL_SPRINT;
                        arg.skillparam = param;
                        // The abnormal is added to the raiser, not to the target.
                        TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.raiser, arg);
                        break;
                    }
                }
                //! 狂化瞬移结束后，根据参数尝试是否需要释放技能
                SkillParam newParam = SkillParam.AutoCreate();
                // The follow-up is invoked in the same pass as the sprint request, even if every
                // listed helper was null. Its target list holds only the raiser, and Targetloc
                // takes the original skill location.
                newParam.raiser = param.raiser;
                newParam.loc = param.raiser.transform.position;
                newParam.Targetloc = param.loc;
                newParam.SkillSourceType = param.SkillSourceType;
                newParam.SkillIntanceID = param.SkillIntanceID;
                newParam.listTarget.Add(param.raiser);
                TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(
                    data.GetParam(8), newParam);
                m_tempList.Clear();
                ++index;
            }

            return base._CmplEffect(data, param);
        }
    }
}
