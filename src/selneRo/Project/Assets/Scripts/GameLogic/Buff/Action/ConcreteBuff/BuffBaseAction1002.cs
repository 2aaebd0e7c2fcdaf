/*
 * Gives the owner stacks (m_CurFloor) for killing heroes and turns them into bonuses on two
 * attributes through value decorators on DynamicData. Start reads the parameters, registers one
 * decorator per attribute and subscribes to actor deaths. _OnDeadEvent changes the stack count,
 * and UpdateFloor then forces both decorators to recompute. Stop zeroes the stacks and recomputes
 * before removing the decorators, so the bonus is already zero when they come off. Update only
 * tracks lifetime.
 */
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;
using UnityEngine;
using xGameEngine.DataComponet;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff {
    class BuffBaseAction1002 : DynamicActorBuff {
        public BuffBaseAction1002()     {
        }
		
		public override void Update(float fElpaseTime) {
			base.Update(fElpaseTime);

			if (State == BuffState.EBS_IDLE) {
				return;
			}

			m_fCurLastTime += fElpaseTime;

			if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime) {
				State = BuffState.EBS_STOP;
                return;
            }
		} 
	  
		public override bool Start(BaseBuffParam param) { 
			if (!base.Start(param)) {
				return false;
			}

			_Reset();

			// Params start at index 1. Each hero kill adds param 2 stacks, up to a cap of param 1.
			m_MaxFloor = Data.GetParam(1);
			m_PerFloor = Data.GetParam(2);
			m_AttributeID1 = Data.GetParam(3);
			m_AttributeValue1 = Data.GetParam(4);
			m_AttributeID2 = Data.GetParam(5);
			m_AttributeValue2 = Data.GetParam(6);
			// Param 7 is the percentage of stacks kept when the owner dies. Param 8 names a role
			// type whose kills give param 9 extra stacks.
			m_Reducevalue = Data.GetParam(7);
			m_ExtraAddType = Data.GetParam(8);
			m_ExtraAddFloor = Data.GetParam(9);
			m_attributedecorator1 = DataValueComponet.AutoCreate(_addAAttribute1, 0, 0);
			// The decorators are added before any stack exists, so both start out adding 0.
			Context.DynamicData.AddDataDecorate(m_AttributeID1, m_attributedecorator1);
			m_attributedecorator2 = DataValueComponet.AutoCreate(_addAAttribute2, 0, 0);
			Context.DynamicData.AddDataDecorate(m_AttributeID2, m_attributedecorator2);
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnDeadEvent);

			return true;
		}
		
		public override void Stop() {
	        TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnDeadEvent);
			_Reset();
			// Runs after _Reset has zeroed the stacks, so the decorators recompute with a zero
			// bonus before they are removed.
			UpdateFloor();
			if (Context != null) {
				Context.DynamicData.RemoveDataDecorate(m_AttributeID1, m_attributedecorator1);
				Context.DynamicData.RemoveDataDecorate(m_AttributeID2, m_attributedecorator2);
			}
			base.Stop();
		}
		  
		public override DynamicActorBuff Clone() {
			return new BuffBaseAction1002();
		}
        private void _OnDeadEvent(object actor, EventArgs e)
        {
            DynamicCharactor dead = actor as DynamicCharactor;
            if (dead == null)
            {
                return;
            }
            DeadEventArgs data = e as DeadEventArgs;
            if (data == null)
            {
                DevDebug.LogError("ActorDead event failed param error!");
                return;
            }
            // A hero killed by the owner adds stacks and returns, so the own-death branch below is
            // never reached for that event.
            if (dead.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER_CONTROLLED_HERO || dead.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ROBOT_CONTROLLED_HERO)
            {
                if (data.iAttackActorID == Context.InstanceID)
                {
                    // Nothing is added once the cap is reached. Worked example with max 10, 3 per
                    // kill and 2 extra for the matching role: at 9 stacks, a matching kill gives
                    // 14, which is clamped to 10.
                    if (m_CurFloor < m_MaxFloor)
                    {
                        m_CurFloor += m_PerFloor;
                        if ((int)dead.staticData.RoleType == m_ExtraAddType)
                        {
                            m_CurFloor += m_ExtraAddFloor;
                        }
                        if(m_CurFloor > m_MaxFloor)
                        {
                            m_CurFloor = m_MaxFloor;
                        }
                        UpdateFloor();
                    }
                    return;
                }
            }
            if (data.iDeadActorID == Context.InstanceID)
            {
                // m_Reducevalue is a float, so the division keeps its fraction: a value of 50 with
                // 5 stacks gives 2.5, truncated to 2.
                m_CurFloor = (int)(m_Reducevalue / 100 * m_CurFloor);
                UpdateFloor();
            }
        }
        private void UpdateFloor()
        {
            if (Context == null)
            {
                return;
            }
            // Both attributes are recomputed so that their decorators read the new m_CurFloor at
            // once.
            Context.DynamicData.ForceUpdateDecorate(m_AttributeID1);
            Context.DynamicData.ForceUpdateDecorate(m_AttributeID2);
        }
        private int _addAAttribute1(int iBase, int icur, int iCaculate)
        {
            if (Context == null)
            {
                return 0;
            }
            // Only whether the attribute exists is asked: reading its value here would run this
            // decorator again.
            if (Context.DynamicData.GetData(m_AttributeID1) == null)
            {
                return 0;
            }
            // A flat bonus of m_AttributeValue1 per stack; the decorator's three inputs are not
            // used.
            return m_CurFloor * m_AttributeValue1;
        }
        private int _addAAttribute2(int iBase, int icur, int iCaculate)
        {
            if (Context == null)
            {
                return 0;
            }
            // Only whether the attribute exists is asked: reading its value here would run this
            // decorator again.
            if (Context.DynamicData.GetData(m_AttributeID2) == null)
            {
                return 0;
            }
            // m_AttributeValue2 is scaled by 1/100: 3 stacks with a value of 250 give 7.5,
            // truncated to 7.
            return (int)(m_CurFloor * m_AttributeValue2 / 100f);
        }
        private void _Reset() {
			m_fCurLastTime = 0;
            m_CurFloor = 0;
        }
		
		protected override void _Restart() {
			m_fCurLastTime = 0;
			m_CurFloor = 0;
			// A restart clears the stacks and pushes the zero bonus into the attributes right
			// away.
			UpdateFloor();
        }

        private DataValueComponet m_attributedecorator2 = null;
        private DataValueComponet m_attributedecorator1 = null;
        private int m_ExtraAddType;
        private int m_ExtraAddFloor;
        private int m_MaxFloor;
        private int m_PerFloor;
        private int m_AttributeID1;
        private int m_AttributeValue1;
        private int m_AttributeID2;
        /// <summary>
        /// Current stack count. The kill branch keeps it no higher than m_MaxFloor, and only the
        /// owner's own death reduces it.
        /// </summary>
        private int m_CurFloor;
        private int m_AttributeValue2;
        private float m_Reducevalue;
    }
}
