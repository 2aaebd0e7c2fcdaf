/*
 * Drags enemy characters along with a moving summoned object. Outside PVP, each frame it adds
 * enemies within Collsion distance of the collision dummy, turns off their shiftable state, and
 * shifts every tracked live one by the dummy's horizontal movement since the last pass. In PVP,
 * targets come from ELE_AIOBJECT_TARGET events: a YIELD event for this instance records a target
 * with a walkable end point, and each frame moves it toward that point within the remaining flight
 * time; a STAY event resets the object. On context removal every tracked character gets its
 * shiftable state back and snaps to its recorded end point, and the event listener is removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;

namespace selneRo.AIObject.AICharactorController.ConcreteController.HaloController
{

    class AICharactorFeltedControllerPool : TPoolClass<AICharactorFeltedController>
    {
    }

    internal class AICharactorFeltedController : AbstructAICharactorController
    {
        protected float m_curLoopTime = 0.0f;

        /// <summary>
        /// Captured in OnAddToSecne. When FeltedMaskType is negative, only this character can be
        /// picked up in the non-PVP path.
        /// </summary>
        DynamicCharactor m_starttarget = null;        
        /// <summary>
        /// Remaining flight time, starting at FlyingDistance / Speed (6 / 3 gives 2 s) and reduced
        /// by each frame's elapsed time.
        /// </summary>
        float m_feltetime = 0.0f;
        Vector3 m_deltadis = new Vector3();
        private List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();
        //延迟移动的对象列表记录各种
        protected List<DynamicCharactor> m_listFeltedCharactors = new List<DynamicCharactor>();
        //需要被推动的目标的最终位置
        private Dictionary<int, Vector3> m_listfeltedpos = new Dictionary<int, Vector3>();
        /// <summary>
        /// Dummy position at the previous non-PVP pass; it is updated after each pass, so each
        /// frame shifts targets only by that frame's movement.
        /// </summary>
        private Vector3 m_LastPos = Vector3.zero;
        
        public AICharactorFeltedController()
        {
        }

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<AICharactorFeltedController>.Recycle(this);
            }
        }

        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            m_curLoopTime = 0;
            // Context must already be set here, because the dummy transform and owner are read
            // before InitAIParam.
            m_LastPos = Context.CollisionDummytransform.position;
            if(Context.GetContext()!=null)
            m_starttarget = Context.GetContext().CurrentEnemy;            
            InitAIParam(paramters);
        }

        public override int Update(float fElpaseTime)
        {
            if (base.Update(fElpaseTime) == 1)
            {
                return 1;
            }
            
            m_curLoopTime += fElpaseTime;
            // The remaining flight time can go negative; the PVP step divides by it only while it
            // is more than one frame.
            m_feltetime -= fElpaseTime;
            _OnCDTime(fElpaseTime);
            m_curLoopTime = 0;
            
            return 0;
        }

        protected override void _OnSetContext(AICharactor context)
        {
            base._OnSetContext(context);
            //计算他的移动时间
            m_feltetime = Context.staticData.FlyingDistance / Context.staticData.Speed;
            // The listener added here is removed in _OnRemoveContext, so each set or remove pair
            // leaves no handler behind.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            m_listFeltedCharactors.Clear();            
            m_listfeltedpos.Clear();
        }

        protected override void _OnRemoveContext(AICharactor context)
        {                        
            base._OnRemoveContext(context);
            //还原
            for (int i = 0; i < m_listFeltedCharactors.Count; ++i)
            {
                // Restores shiftable state first. Targets with a recorded end point, which are
                // only those added by YIELD events, are then placed on it.
                _SetCharactorMoveState(m_listFeltedCharactors[i], true);
                if (m_listfeltedpos.ContainsKey(m_listFeltedCharactors[i].InstanceID))
                {
                    if (CharactorHelper.IsValid(m_listFeltedCharactors[i]))
                    {
                        m_listFeltedCharactors[i].transform.position = m_listfeltedpos[m_listFeltedCharactors[i].InstanceID];
                    }
                }
            }
                   
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            m_tempList.Clear();
            m_listFeltedCharactors.Clear();
            m_listfeltedpos.Clear();
            m_starttarget = null;
            m_feltetime = 0.0f;
        }

        protected void _OnCDTime(float fetime = 0.0f)
        {
            m_tempList.Clear();

            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                _cmpeffectpvp(fetime);
            }
            else
            {

                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) =>
                {
                    if (charactor.TeamID == m_param.skillParam.raiser.TeamID)
                    {
                        return false;
                    }
                    
                    // The absolute value keeps role filtering in force when a negative
                    // FeltedMaskType is used to restrict targets.
                    if (!UseHeroSkillHelper.CheckAffectRoleType(charactor.staticData.RoleType, Mathf.Abs( Context.staticData.FeltedMaskType)))
                    {
                        return false;
                    }
                    //当为负数时表示只能是释放者才会受到效果：（比如小兵的阻碍数据，因为他没攻击到自己本身不会受到阻碍，当攻击当场上的其他兵是才是伤人效果）
                    if(Context.staticData.FeltedMaskType<0)
                    {
                        if(m_starttarget==null || charactor.InstanceID!= m_starttarget.InstanceID)
                        {
                            return false;
                        }
                    }
                    // Plain 3D distance from the dummy's centre, compared with Collsion.
                    return Vector3.Distance(charactor.transform.position, Context.CollisionDummytransform.position) <= Context.staticData.Collsion;
                }, m_tempList);

                for (int i = 0; i < m_tempList.Count; ++i)
                {
                    // Once added, a character stays tracked until context removal even after
                    // leaving range, so it keeps being shifted.
                    if (!m_listFeltedCharactors.Contains(m_tempList[i]))
                    {
                        bool bAlive = false;
                        m_tempList[i].GetState(TCommonState.STATE_ALIVE, out bAlive);

                        if (!bAlive)
                        {
                            continue;
                        }

                        m_listFeltedCharactors.Add(m_tempList[i]);
                        // Turns off shiftable state while the character is carried.
                        _SetCharactorMoveState(m_tempList[i], false);

                    }
                }
               
                _cmpeffectpve();

                m_tempList.Clear();
            }
        }

        private void _cmpeffectpvp(float fetime)
        {
            for(int i=0;i<m_listFeltedCharactors.Count;i++)
            {                
                if (!m_listFeltedCharactors[i].Alive.Value)
                {
                    continue;
                }
                if(!m_listfeltedpos.ContainsKey(m_listFeltedCharactors[i].InstanceID))
                {
                    continue;
                }

                float distance = Vector3.Distance(m_listfeltedpos[m_listFeltedCharactors[i].InstanceID],m_listFeltedCharactors[i].transform.position);
                Vector3 finalpos = m_listFeltedCharactors[i].transform.position;
                // Within 1.2 units, or with no more than this frame's time left, the target snaps
                // to its end point; otherwise it moves at distance divided by remaining flight time.
                // For example, 4 units with 2 s left at 0.1 s per frame gives a 0.2-unit step.
                if (distance < 1.2f || m_feltetime <= fetime)
                {
                    finalpos = m_listfeltedpos[m_listFeltedCharactors[i].InstanceID];
                }
                else
                {
                    finalpos = m_listFeltedCharactors[i].transform.position + (m_listfeltedpos[m_listFeltedCharactors[i].InstanceID] - m_listFeltedCharactors[i].transform.position).normalized *  (distance / m_feltetime) * fetime;
                }

                // The step result is corrected to a walkable point before it is applied.
                m_listFeltedCharactors[i].transform.position = _SelectCanWalkDest(finalpos, m_listFeltedCharactors[i]);
            }
        }


        private void _cmpeffectpve()
        {
            for(int i=0;i<m_listFeltedCharactors.Count;++i)
            {
                if (!m_listFeltedCharactors[i].Alive.Value)
                {
                    continue;
                }
                //处理技能2的免疫Buff
                if (m_param != null && m_param.skillParam != null)
                {
                    // A target that fails the shield check for this skill instance is not moved
                    // this frame but stays tracked.
                    if (!TSingleton<SkillEffectInvoker>.GetInstance().CheckShildByID(Context.GetContext(), m_listFeltedCharactors[i], m_param.skillParam.SkillIntanceID))
                    {
                        continue;
                    }
                }

                // Only the horizontal part of the dummy's movement is applied. For example, if the
                // dummy moved by (0.3,0.2,0.1), the target moves by (0.3,0,0.1).
                m_deltadis = Context.CollisionDummytransform.position - m_LastPos;
                //直接偏移
                m_listFeltedCharactors[i].transform.position = _SelectCanWalkDest(m_listFeltedCharactors[i].transform.position + new Vector3(m_deltadis.x,0, m_deltadis.z), m_listFeltedCharactors[i]);
            }
            // Updated even when nothing was moved, so movement does not pile up for targets added
            // later.
            m_LastPos = Context.CollisionDummytransform.position;            
        }

        /// <summary>
        /// Turning shiftable off always applies. Turning it back on is skipped while the actor has
        /// a dizzy, sprint, hitdown or hitback abnormal, so those effects keep control of its
        /// movement.
        /// </summary>
        private void _SetCharactorMoveState(DynamicCharactor actor,bool state)
        {
            if (actor == null)
            {
                return;
            }
            //移动状态与AI技能1冲突。引起Buff怪移动错误，暂时现在这里处理
            if (state)
            {
                if (TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_DIZZY)
                    || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_SPRINT)
                    || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITDOWN)
                    || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITBACK)
                    )
                {
                    return;
                }
            }
            actor.SetState(TCommonState.STATE_SHIFTABLE, state);
        }

        /// <summary>
        /// Heights beyond 0.7 in either direction are flattened to 0.05. For example, y of 1.0
        /// becomes 0.05, while 0.5 is kept.
        /// </summary>
        protected Vector3 _CheckHighPos(Vector3 pos)
        {
            if(Mathf.Abs(pos.y)>0.7f)
            {
                pos.y = 0.05f;
            }
            return pos;
        }

        /// <summary>
        /// Returns the target point when Pathfinder accepts it. Otherwise it steps back toward the
        /// actor in 0.3-unit steps while the step is below SightRange: with SightRange 1 it tries
        /// 0.3, 0.6 and 0.9. Failing that it returns the actor's current position. Missing actor
        /// data returns the target point unchecked.
        /// </summary>
        protected Vector3 _SelectCanWalkDest(Vector3 targetPos,DynamicCharactor ac)
        {
            if (ac == null || ac.transform == null || ac.staticData == null)
            {
                return _CheckHighPos(targetPos);
            }

            if (Pathfinder.Instance.CheckPositionWithOutDy(targetPos))
            {
                return _CheckHighPos(targetPos);
            }

            Vector3 dir = (ac.transform.position - targetPos).normalized;

            for (float i = 0.3f; i < ac.staticData.SightRange; i += 0.3f)
            {
                Vector3 secpos = targetPos + dir * i;
                if (Pathfinder.Instance.CheckPositionWithOutDy(secpos))
                {
                    return _CheckHighPos(secpos);
                }
            }
            return _CheckHighPos( ac.transform.position);
        }

        private void _OnAIObjectSyc(object sender, EventArgs e)
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            AIObjectTargetEvent evt = e as AIObjectTargetEvent;

            if (evt == null)
            {
                return;
            }

            // Only events for this AI instance are handled.
            if (evt.iAIRoleID != Context.AIIntanceID)
            {
                return;
            }

            if (evt.iAIState == (int)EAIObjectDefine.STAY)
            {
                Reset();
            }
            else if (evt.iAIState == (int)EAIObjectDefine.YIELD)
            {
                //如果敌方角色已经死了就不存了                
                DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(evt.iTargetID);
                if (!CharactorHelper.IsValid(target))
                {
                    return;
                }
                if (!target.Alive.Value)
                {
                    return;
                }

                // A repeated YIELD for a tracked target is ignored, which also keeps the end point
                // dictionary from getting a duplicate key.
                if (!m_listFeltedCharactors.Contains(target))
                {
                    m_listFeltedCharactors.Add(target);
                    //计算最终位置         
                    m_listfeltedpos.Add(target.InstanceID, _SelectCanWalkDest(new Vector3(evt.iTargetx, target.transform.position.y, evt.iTargetz), target));
                    _SetCharactorMoveState(target, false);
                    // Runs one pass at once with zero elapsed time. In PVP this snaps the target
                    // only if it is within 1.2 units of its end point or no flight time remains;
                    // otherwise it stays in place, apart from the walkable correction.
                    _OnCDTime();
                }
            }
        }
    }
}
