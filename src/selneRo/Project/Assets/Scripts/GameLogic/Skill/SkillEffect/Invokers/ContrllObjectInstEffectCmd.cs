/*
 * Runs data-driven operations on objects that belong to skill targets. Each call reads its
 * parameters once and stores the move state in an instance field, where the operation helper reads
 * it. It then takes one of two paths. For AI summons, it filters the manager's summons by class
 * and acts on those whose context is the current target. For same-side characters, it finds the
 * raiser's live characters of one role, moves the raiser onto each one and kills it outside PVP.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using static selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using static xGameData.SkillEffect.SkillEffectDataDefine;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameData.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Acts on objects owned by the targets. Param 0 selects AI summons or same-side characters, 1
    /// is the object key, 2 is the operation, and 3 is the move state.
    /// </summary>
    class ContrllObjectInstEffectCmd : AutoSkillEffectInvokerCmd<ContrllObjectInstEffectCmd>
    {
        /// <summary>
        /// Values are compared with param 2 as ints, and OperationFun does nothing for any value
        /// that has no branch.
        /// </summary>
        public enum OperationType
        {
            Operation_Del = 1,
            Operation_Realease = 2,
            Operation_ChangeMoveState = 3,
        }

        /// <summary>
        /// Scratch lists shared by every call on this instance. They are cleared around each filter
        /// so results from one target or call do not carry over.
        /// </summary>
        List<AICharactor> m_tempList = new List<AICharactor>();
        List<DynamicCharactor> m_tempactorList = new List<DynamicCharactor>();
        /// <summary>
        /// Overwritten from param 3 on each completion before any operation runs. It stays -1 until
        /// the first call.
        /// </summary>
        int m_MoveState = -1;
        public ContrllObjectInstEffectCmd()
        {

        }

        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                return false;
            }
            if (param.listTarget.Count <= 0)
            {
                // With no targets, the raiser acts as its own owner target.
                param.listTarget.Add(param.raiser);
            }

            // Extra targets are ignored: for example, 5 targets with MaxCounter 3 handles targets
            // 0 to 2. An added raiser counts as one target, and MaxCounter 0 skips the summon
            // loop.
            int targetCount = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            int iObjectKey = data.GetParam(1);
            int Operation = data.GetParam(2);
            int Type = data.GetParam(0);
            m_MoveState = data.GetParam(3);
            // A Type matching neither branch skips both paths and goes straight to the base
            // completion.
            if (Type == (int)SkillEffectDataDefine.EArgType.AGS_AIOBJECT)
            {


                for (int i = 0; i < targetCount; i++)
                {
                    m_tempList.Clear();
                    AICharactorManger.GetInstance().GetActorByFilterFun((AICharactor charactor) =>
                    {
                        if (charactor.staticData.UniqueAIObjClass != iObjectKey)
                        {
                            return false;
                        }

                        // Finished summons are skipped so an already ended object is not reset or
                        // moved.
                        if (charactor.State == DataManager.AIObject.EAIObjectState.EAIOS_FINISHED)
                        {
                            return false;
                        }

                        return true;
                    }, m_tempList);
                    for (int j = 0; j < m_tempList.Count; j++)
                    {
                        AICharactor temp = m_tempList[j];

                        // The owner test happens here, not in the filter. A summon is operated on
                        // only when its context equals the current target by ==, and a summon with
                        // no context is skipped.
                        DynamicCharactor mRasie = temp.GetContext();
                        if (mRasie != null)
                        {
                            if (mRasie == param.listTarget[i])
                            {
                                OperationFun(Operation, temp);
                            }
                        }
                    }
                    m_tempList.Clear();
                }
            }
            else if (Type == (int)SkillEffectDataDefine.EArgType.AGS_HCSELF)
            {
                m_tempactorList.Clear();
                // This path ignores listTarget and targetCount. It keeps live characters whose
                // role ID equals the object key and whose OwnerID is the raiser's instance ID.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) =>
                {
                    if (!charactor.Alive.Value)
                    {
                        return false;
                    }
                    if (charactor.staticData.RoleID != iObjectKey)
                    {
                        return false;
                    }
                    if (charactor.OwnerID != param.raiser.InstanceID)
                    {
                        return false;
                    }

                    return true;
                }, m_tempactorList);

                // For each live character of the key owned by the raiser, the raiser is teleported
                // to it and that character is then killed. With several matches, the raiser ends
                // at the last one.
                for (int j = 0; j < m_tempactorList.Count; j++)
                {
                    param.raiser.transform.position = m_tempactorList[j].transform.position;
                    ChangeDeadState(param.raiser, m_tempactorList[j]);
                }
            }




            // Reached on both paths and for an unknown Type, even when nothing matched. Only a
            // null raiser returns false.
            return base._CmplEffect(data, param);
        }

        private void ChangeDeadState(DynamicCharactor rasier, DynamicCharactor actor)
        {
            // Killing the swapped character is skipped in PVP, but the teleport still happens.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return;
            }
            if (null == rasier || null == actor)
            {
                return;
            }
            // Only a living character goes to processdead, so one that has died since filtering is
            // not processed again.
            if (actor.Alive.Value)
            {
                ChangeCharactorHelper.processdead(actor);
            }
        }

        /// <summary>
        /// Release is not handled, so type 2 does nothing.
        /// </summary>
        private void OperationFun(int Type, AICharactor ac)
        {
            if (ac == null)
            {
                return;
            }
            if (Type == (int)OperationType.Operation_Del)
            {
                // Reset serves as the delete operation for a summon.
                ac.Reset();
            }
            else if (Type == (int)OperationType.Operation_ChangeMoveState)
            {
                AICharactorMoveController mcontroller = ac.GetController<AICharactorMoveController>();
                if (mcontroller != null)
                {
                    // The raw param 3 value is passed on, and the move controller interprets it.
                    mcontroller.ChangeMoveState(m_MoveState);
                }
            }
        }
    }
}
