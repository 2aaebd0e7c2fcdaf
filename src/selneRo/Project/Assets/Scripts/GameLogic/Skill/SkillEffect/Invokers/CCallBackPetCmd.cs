/*
 * Moves the raiser's own summoned AI characters of one class to the raiser's position when they
 * are near a target. For each target, up to MaxCounter, it filters AI characters into the reused
 * m_tempList by class, owner and distance. It then sets a move state on the first non-null match.
 * With no targets the raiser itself is added as the target, and a target with no match ends the
 * whole effect with false.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using UnityEngine;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.CameraController;
using MoveState = selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class CCallBackPetCmd : AutoSkillEffectInvokerCmd<CCallBackPetCmd>
    {
        /// <summary>
        /// Reused scratch list, cleared before and after each target's search, so no results stay
        /// in it between targets.
        /// </summary>
        List<AICharactor> m_tempList = new List<AICharactor>();

        public CCallBackPetCmd()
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
                // This adds to the caller's param.listTarget, so the raiser is still in that list
                // after the call.
                param.listTarget.Add(param.raiser);
            }
            int targetCount = Math.Min(param.listTarget.Count, data.MaxCounter);
            // Parameter 0 is the AI class to match, 1 the largest allowed bound-adjusted distance,
            // and 2 the move type.
            int AIroleid = data.GetParam(0);
            int MaxDistance = data.GetParam(1);
            int type = data.GetParam(2);
            for (int i = 0; i < targetCount; i++)
            {
                m_tempList.Clear();
                AICharactorManger.GetInstance().GetActorByFilterFun((AICharactor charactor) =>
                {
                    if (charactor.staticData.UniqueAIObjClass != AIroleid)
                    {
                        return false;
                    }
                    if (null == charactor.GetContext())
                    {
                        return false;
                    }

                    if (charactor.GetContext().InstanceID != param.raiser.InstanceID)
                    {
                        return false;
                    }

                    // The AI's position is moved to the target's height so that only the
                    // horizontal gap counts.
                    Vector3 curLoc = new Vector3(charactor.transform.position.x, param.listTarget[i].transform.position.y, charactor.transform.position.z);
                    float sqrDistance = xGameObjectUtility.DistanceWithBound(curLoc, charactor.colliderRaidus, param.listTarget[i].transform.position, param.listTarget[i].colliderRaidus);

                    if (sqrDistance > MaxDistance)
                    {
                        return false;
                    }
                    // When parameter 9 is 0, the AI must also be in front of the target: within 2
                    // units of the point that same distance along the target's forward direction.
                    // Example: a target at the origin facing +z with distance 5 gives the point
                    // (0, y, 5).
                    if (data.GetParam(9) == 0)
                    {
                        Vector3 dest = param.listTarget[i].transform.position + param.listTarget[i].transform.forward * sqrDistance;
                        if (Vector3.Distance(dest, curLoc) > 2.0f)
                        {
                            return false;
                        }
                    }


                    return true;
                }, m_tempList);

                // Returns at once, so later targets are not handled and the base completion does
                // not run.
                if (m_tempList.Count <= 0)
                {
                    return false;
                }
                for (int j = 0; j < m_tempList.Count; j++)
                {
                    AICharactor temp = m_tempList[j];

                    if (temp != null)
                    {
                        AICharactorMoveController m_Controller = temp.GetController<AICharactorMoveController>();

                        if (m_Controller != null)
                        {
                            // Each move state heads to the raiser's position. A type that matches
                            // none of the three cases leaves the AI's state unchanged.
                            switch (type)
                            {
                                case (int)MoveState.MoveDestPostionStatePool.MoveType.BlinkType:
                                    {
                                        //闪现
                                        m_Controller.SetState(MoveState.MoveDestPostionStatePool.AutoCreate(param.raiser.transform.position));
                                    }
                                    break;
                                case (int)MoveState.MoveParaDestPostionStatePool.MoveType.FlyToPosType:
                                    {
                                        //直线移动
                                        m_Controller.SetState(MoveState.MoveParaDestPostionStatePool.AutoCreate(param.raiser.transform.position, null));
                                    }
                                    break;
                                case (int)MoveState.CurveMoveStatePool.MoveType.CurveMoveType:
                                    {
                                        //曲线移动
                                        m_Controller.SetState(MoveState.CurveMoveStatePool.AutoCreate(param.raiser.transform.position, null));
                                    }
                                    break;
                            }
                          
                        }
                        // Leaves the search after the first non-null AI, whether or not it had a
                        // move controller, so at most one AI is moved per target.
                        break;
                    }
                }
                m_tempList.Clear();

            }
            return base._CmplEffect(data, param);
        }
    }
}
