/*
 * Moves each live target of a teleport effect to a destination picked by TelePort_Selcet, then can
 * fire follow-up effects from the raiser. For every target, _CmplEffect computes a point: a
 * forward offset, the current enemy, the raiser's skill transform, a summoned AI object, or a spot
 * short of the enemy. It pulls that point onto walkable ground with _SelectCanWalkDest, then
 * either sends it to the server (PVP, mode 1) or sets the target's position directly outside PVP.
 * It then builds a fresh SkillParam around the raiser. When TelePort_SelfColor is set, it invokes
 * each effect ID in the TelePort_SelfStart to SelfEnd slots with that parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using xGameUtility.Helper;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class TelePortInseffectCmd : AutoSkillEffectInvokerCmd<TelePortInseffectCmd>
    {

        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, Project.Assets.Scripts.DataManager.SkillParam param)
        {
            return true;
        }


        /// <summary>
        /// Scratch list for actors near the raiser, shared by every call on this instance; it is
        /// cleared before and after each fill.
        /// </summary>
        private List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        /// <summary>
        /// Scratch list for mode 4 candidates, cleared before each search so that entries from an
        /// earlier target never carry over.
        /// </summary>
        private List<AICharactor> m_tempList = new List<AICharactor>();
        /// <summary>
        /// Works through the targets in list order, skipping dead ones, and stops after
        /// data.MaxCounter live targets. It returns false without calling the base when the list is
        /// empty, or when mode 4 finds no candidate, which also leaves later targets unmoved.
        /// </summary>
        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (!CharactorHelper.IsValid(param.raiser))
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                DevDebug.Log("HitDownInsEffectCmd param.listTarget <= 0");
                return false;
            }
            int counter = 0;
                 
            // Role_id is the AI object class that mode 4 searches for.
            int AIroleid = data.GetParam((int)SkillEffectParm.Role_id);
            for (int i = 0; i < param.listTarget.Count; i++)
            {

               

                if (!param.listTarget[i].Alive.Value) continue;
                AddAbnormalArgs args = TEventArgs<AddAbnormalArgs>.AutoCreate();
                args.instEffect = SkillEffectDataDefine.EInstEffectType.SE_NEWTELEPORT;
               // The target's own position is the fallback destination whenever a mode finds
               // nothing better.
               args.targetLoc = param.listTarget[i].transform.position;
              
                
               
                if (data.GetParam((int)SkillEffectParm.TelePort_Selcet) == 1)
                {
                    // Mode 1 aims at a point Tele_MaxDistance ahead of the target. With a skill
                    // transform, only its yaw is used: a yaw of 90 turns (0,0,1) into (1,0,0), so
                    // a target at the origin with distance 5 goes to (5,0,0).
                    Vector3 dir = param.listTarget[i].transform.forward;
                    if (param.listTarget[i].Skilltransform != null)
                    {
                        Vector3 skillTransformRotationEul = param.listTarget[i].Skilltransform.rotation.eulerAngles;
                        dir = Quaternion.AngleAxis(skillTransformRotationEul.y, Vector3.up) * new Vector3(0, 0, 1);
                    }
                    args.targetLoc = param.listTarget[i].transform.position + (float)data.GetParam((int)SkillEffectParm.Tele_MaxDistance) * dir.normalized;
                }
                else if (data.GetParam((int)SkillEffectParm.TelePort_Selcet) == 2)
                {
                    // Mode 2 uses the target's current enemy's position, when that enemy is valid.
                    if (CharactorHelper.IsValid(param.listTarget[i].CurrentEnemy))
                    {
                        args.targetLoc = param.listTarget[i].CurrentEnemy.transform.position;//目标的坐标;
                    }
                }
                else if (data.GetParam((int)SkillEffectParm.TelePort_Selcet) == 3)//施法者的坐标
               

                {
                    // Mode 3 uses the raiser's skill transform position, unless it lies more than
                    // 1.3 times the skill's max distance from the raiser; then param.Targetloc is
                    // used instead. With the default of 10 the limit is 13.
                    float maxDistance = 10f;
                    if (param.SkillID > 0)
                    {
                        Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel skillModel = param.raiser.GetSkillModelBySkillID(param.SkillID);
                        maxDistance = skillModel.LevelModel.MaxDistance;
                    }
                  args.targetLoc =   DistanceProtect(param.raiser.Skilltransform.position, param.Targetloc, param.raiser, maxDistance);//施法者的坐标
                }
                else if (data.GetParam((int)SkillEffectParm.TelePort_Selcet) == 4)
                {
                    m_tempList.Clear();
                    //找到召唤者拥有召唤陷阱类型的一个
                    AICharactorManger.GetInstance().GetActorByFilterFun((AICharactor charactor) =>
                    {
                        // A candidate must have class Role_id and a context that is the raiser. It
                        // must also lie within Tele_MaxDistance of the target, measured with the
                        // candidate moved to the target's height.
                        if (charactor.staticData.UniqueAIObjClass != AIroleid)
                        {
                            return false;
                        }
                        if (charactor.GetContext() == null) return false;
                        if (charactor.GetContext().InstanceID != param.raiser.InstanceID) return false;
                   
                        Vector3 thargetPos = new Vector3(charactor.transform.position.x, param.listTarget[i].transform.position.y, charactor.transform.position.z);
                        float d = xGameObjectUtility.DistanceWithBound(thargetPos, charactor.colliderRaidus, param.listTarget[i].transform.position, param.listTarget[i].colliderRaidus);
                        if (d > data.GetParam((int)SkillEffectParm.Tele_MaxDistance)) return false;
                        if (data.GetParam((int)SkillEffectParm.Bark_worldOr3D) == 0)//1表示3d效果的不限制
                        {
                            // For world effects the candidate must also be within 2 units of the
                            // point d ahead of the target, so it has to lie roughly in front of
                            // the target.
                            Vector3 targetpos2 = param.listTarget[i].transform.position + param.listTarget[i].transform.forward * d;
                            if (Vector3.Distance(targetpos2, thargetPos) > 2f) return false;
                        }
                        return true;
                    }, m_tempList);
                    // No candidate ends the whole call with false. Otherwise the first non-null
                    // candidate supplies x and z, while the target keeps its own height.
                    if (m_tempList.Count <= 0)
                    {
                        return false;
                    }
                    for (int j = 0; j < m_tempList.Count; j++)
                    {
                        AICharactor obj = m_tempList[j];
                        if (obj != null)
                        {
                            args.targetLoc = new Vector3(obj.transform.position.x, param.listTarget[i].transform.position.y, obj.transform.position.z);
                            break;
                        }

                    }
                }
                else if (data.GetParam((int)SkillEffectParm.TelePort_Selcet) == 5)//目标背面一定距离
                {
                    // Mode 5 aims 2 units short of the enemy along the line from the raiser, so
                    // the point lies on the raiser's side of the enemy.
                    if (CharactorHelper.IsValid(param.listTarget[i].CurrentEnemy))
                    {
                        Vector3 targetOffset = param.listTarget[i].CurrentEnemy.transform.position - param.raiser.transform.position;
                        Vector3 targetDirection = targetOffset.normalized;
                        args.targetLoc = param.listTarget[i].CurrentEnemy.transform.position - targetDirection * 2F;//将要传送 的最终坐标;
                    }
                }
                float longdistance = data.GetParam((int)SkillEffectParm.TelePort_LongDistance);
                // Whatever point was chosen is moved onto walkable ground before it is used.
                Vector3 endTelePos = _SelectCanWalkDest(args.targetLoc, param.listTarget[i]);

                // In PVP mode 1 the target is not moved locally. Instead, the raiser's id as a
                // short, the effect ID, the destination x and z, and the raiser's skill yaw go to
                // the server. In PVP with any other mode nothing moves.
                if (data.GetParam((int)SkillEffectParm.TelePort_Selcet) == 1 && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatModel.PVP)
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol
                    (
                          (short)CombatProtclArg.ECP_SEND_SKILLEFFECT_INSESSENCE,
                          new object[]
                          {
                              (short)param.raiser.InstanceID, data.ID,
                              (float)endTelePos.x, (float)endTelePos.z,
                              (float)param.raiser.Skilltransform.rotation.eulerAngles.y
                          },
                          param.raiser.TeamID,
                          (int)param.raiser.AIType
                    );
                }
                else if(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != selneRo.Project.Assets.Scripts.DataManager.Combat.CombatModel.PVP)
                {
                    // Outside PVP the target keeps its current height, so only x and z change.
                    endTelePos.y = param.listTarget[i].transform.position.y;
                    param.listTarget[i].transform.position = endTelePos;
                }
                

                #region 闪现或远程作用单元
                // The follow-up parameter is centred on the raiser: loc and Targetloc are both its
                // current position.
                SkillParam new_param = SkillParam.AutoCreate();
                new_param.raiser = param.raiser;
                new_param.loc = new_param.raiser.transform.position;
                new_param.Targetloc = new_param.loc;
                new_param.SkillIntanceID = param.SkillIntanceID;
                new_param.SkillSourceType = param.SkillSourceType;
                // A positive TelePort_LongDistance collects every actor whose bound distance to
                // the raiser is below it, with no team check. Otherwise only the raiser's live
                // current enemy is targeted.
                if (longdistance > 0f)
                {
                    targeList.Clear();
                    DynamicCharactorMgr.GetInstance().GetActorByFilterFun(act =>
                    {
                        float d1 = xGameObjectUtility.DistanceWithBound(act.transform.position, act.colliderRaidus, param.raiser.transform.position, param.raiser.colliderRaidus);
                        if (d1 < longdistance) return true;
                        return false;
                    }, targeList);
                    for (int j = 0; j < targeList.Count; j++)
                    {
                        new_param.listTarget.Add(targeList[j]);
                    }
                    targeList.Clear();
                }
                else
                {//以施法者的目标作为目标
                    if (param.raiser.CurrentEnemy != null && param.raiser.CurrentEnemy.Alive.Value)
                    {
                        new_param.listTarget.Add(param.raiser.CurrentEnemy);
                    }
                }
                if (data.GetParam((int)SkillEffectParm.TelePort_SelfColor) != 0)
                {
                    // The raiser joins the same target list. Then each non-zero effect ID in the
                    // SelfStart to SelfEnd parameter slots is invoked with that list, in slot
                    // order.
                    new_param.listTarget.Add(new_param.raiser);//本身的变化与攻击目标的共享
                    for (int k = (int)SkillEffectParm.TelePort_SelfStart; k <= (int)SkillEffectParm.TelePort_SelfEnd; k++)
                    {
                        if (data.GetParam(k) == 0)
                        {
                            continue;
                        }
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(data.GetParam(k), new_param);
                    }
                }
                #endregion


                counter++;
                // counter counts only live targets, because dead ones were skipped before reaching
                // this point.
                if (counter >= data.MaxCounter)
                {
                    break;
                }
            }
            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// 在施法目标逻辑位置起 在它移动的方向选一个点为传送起始点
        /// 以免被墙体挡住  
        /// </summary>
        /// <param name="targetPos"></param>
        /// <param name="ac"></param>
        /// <returns></returns>
        protected Vector3 _SelectCanWalkDest(Vector3 targetPos, Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor ac)
        {
            // Returns the point unchanged when the character or its data is missing, or when the
            // point already passes CheckPositionWithOutDy.
            if (ac == null || null == ac.transform || ac.staticData == null)
            {
                return targetPos;
            }

            if (Pathfinder.Instance.CheckPositionWithOutDy(targetPos))
            {
                return targetPos;
            }

            // Otherwise it steps back toward the character 0.3 units at a time while the step
            // stays below its SightRange. With a SightRange of 1 it tests 0.3, 0.6 and 0.9, then
            // falls back to the character's own position. If the point equals that position, the
            // direction is zero and every step retests the same point.
            Vector3 vDir = (ac.transform.position - targetPos).normalized;

            //考虑到sight,逐步生成位置点
            float fDisance = 0.3f;
            Vector3 vTempDest = targetPos + vDir * fDisance;
            while (fDisance < ac.staticData.SightRange)
            {
                if (Pathfinder.Instance.CheckPositionWithOutDy(vTempDest))
                {
                    return vTempDest;
                }
                else
                {
                    fDisance += 0.3f;
                    vTempDest = targetPos + vDir * fDisance;
                    continue;
                }
            }

            return ac.transform.position;
        }

        /// <summary>
        /// Keeps targetPos unless it lies farther than 1.3 times maxDistance from the character, in
        /// which case the other point is returned; a maxDistance of 10 allows up to 13.
        /// </summary>
        private Vector3 DistanceProtect(Vector3 targetPos, Vector3 anotherTargetPos, DynamicCharactor ac,float maxDistance)
        {
            if (Vector3.Distance(targetPos, ac.transform.position) > (maxDistance* 1.3f))
            {
                return anotherTargetPos;
            }
            return targetPos;
        }

    }
}
