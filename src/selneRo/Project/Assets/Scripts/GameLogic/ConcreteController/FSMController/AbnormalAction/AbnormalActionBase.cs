/*
 * Base behaviour for an abnormal state on a character. The manager calls SetContext, then Enter,
 * then SetParam. Update and FixUpdate run while the action is active, and Exit then Dispose run
 * when it is removed. Enter clears three character state flags, turns physics on for players and
 * moves the character to its logical position. Exit sets those flags back once the character has
 * no other active abnormal action, may request an action change, and turns physics off again.
 * SetListEactorDate writes a block of character state flags from a bit mask.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
	/// <summary>
	/// 异常行为
	/// </summary>
	/// <remarks>异常行为基类</remarks> 
	internal class AbnormalActionBase
	{
	   
		/// <summary>
		/// 初始化  关联Context并注册事件
		/// </summary>
		/// <param name="context">上下文</param>
		public virtual void SetContext(DynamicCharactor context)
		{
			// 不重置已经死亡的角色, 否则会造成复活角色死亡状态丢失
			if (!context.Alive.Value)
			{
				// A dead character gets no context and no listener, so Context stays null and a
				// later Enter returns false without changing any state.
				return;
			}
			m_context = context;

			// The listener stays registered until Exit removes it.
			LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnRequestDead);
		}

		/// <summary>
		/// <see cref="DamageAction.Enter"/>
		/// </summary>
		/// <param name="arg"></param>
		/// <returns>Whether the action could be entered.</returns>
		public virtual bool Enter(AddAbnormalArgs arg)
		{
			// The arguments are cloned and stored before the null-context check, so GetArgs
			// returns them even when Enter fails.
			m_Args = arg.Clone();
			m_param = arg.skillparam;

			if (Context == null)
			{
				return false;
			}
			// Other listeners hear of the new abnormal before any state flag changes.
			LevelEventManager.GetInstance()
							.RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, Context, m_Args);

			// 该设置是用于解决眩晕或者减速, 会导致正在移动的技能行为出错
			Context.SetState(3008, false);
			Context.SetState(3001, false);
			Context.SetState(3022, false);
		   

			if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_PLAYER)
			{
				// Physics is switched on for player characters only; Exit switches it off again
				// under the same role check.
				Context.EnablePhy(true);
			}

			Context.ApplyLogicPosition(true);	// 异常状态立刻移动到逻辑位置
			return true;

		}

		public virtual void SetParam()
		{

        }

		/// <summary>
		/// 退出
		/// </summary>
		public virtual void Exit()
		{
            bool bDeathState = true;
			// Flags are set back only when the character is alive and has no active abnormal left.
			// The manager removes an action from its list before calling Exit, so the last
			// finishing action sees HaveAbnormal return false here.
			if (m_context != null 
				&& !AbnormalManager.GetInstance().HaveAbnormal(m_context.InstanceID) 
				&& m_context.Alive.Value)
			{
                m_context.GetState(3029, out bDeathState);
				// Flag 3008 stays cleared while the character carries a buff effect of the
				// damage-resist type.
				if (!CharactorBuffActionMgr.GetInstance().HasEffectByType(m_context.InstanceID,(int)xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType.EBUFF_TYPE_MRESISTDAMAGE))
					m_context.SetState(3008, true);

				// These undo the clears done in Enter; 3026 is set as well, though Enter does not
				// clear it.
				m_context.SetState(3001, true);
				m_context.SetState(3022, true);
				m_context.SetState(3026, true);
				// The value read from state 3029 decides whether an action change is requested.
				if (bDeathState)
                {
                    m_context.SetState(3001, true);
                    // The request is limited to role type 0 or PVE combat.
                    if ((m_context.staticData.RoleType == 0)
                        || (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVE) ) 
                     {
                        TCharactorFSMController < DynamicCharactor > con = m_context.GetController < TCharactorFSMController < DynamicCharactor > >();

                        // A missing controller counts as not being in state 5, so the request
                        // still goes out.
                        if (con == null || con.CurrentState != 5)
                        {
                            bool bchangeaction = false;
                            // Status 5 is chosen only when the skill changes attack, the character
                            // data has RoleID 444, the abnormal is a sprint, and the character can
                            // still attack; otherwise status 0 is requested. With SkillID 0 or
                            // below, status 0 is always used.
                            if (m_param.SkillID>0)
                            {
                                xGameData.Skill.SkillModel skillData = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(m_param.SkillID, -1);
                                if (skillData.IsChangeAttack 
                                    && ((CharactorData)(m_context.staticData)).RoleID == 444
                                    && m_Args.Abnormal == AbnormalActionDefine.AbnormalType.ABL_SPRINT)
                                {
                                    bchangeaction = true;
                                }

                                if (!CharactorHelper.ActorCanAttack(m_context))
                                {
                                    bchangeaction = false;
                                } 
                            }

                            if (!bchangeaction)
                            {
                                ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
                                args.actionStatus = 0;
                                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, args);
                            }
                            else
                            {
                                ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
                                args.actionStatus = 5;
                                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, args);
                            }
                        }
                     }

                 }


			}
			// Listener removal and the physics switch-off run even when the flags above were not
			// set back.
			LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnRequestDead);
			if (Context != null && Context.staticData != null && Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_PLAYER)
			{
				Context.EnablePhy(false);
			}
		}

		/// <summary>
		/// 固定帧的Update逻辑
		/// <see cref="DamageAction.FixUpdate"/>
		/// </summary>
		/// <param name="fElapseTime">ElapseTime</param>
		public virtual void FixUpdate(float fElapseTime)
		{
		}

		/// <summary>处理动作逻辑</summary>
		public virtual EBehaviourState Update(float fElpaseTime)
		{
			// The base action ignores Enable and returns Break, so the manager removes an action
			// that keeps this Update on its first tick.
			if (Enable)
			{
				
			}
			return EBehaviourState.Break;
		}

		/// <summary>
		/// 释放
		/// </summary>
		public virtual void Dispose()
		{

		}


		/// <summary>
		/// Each of bits 0 to 17 of num sets one state flag true or false, so every call overwrites
		/// all eighteen flags; higher bits are ignored. For num = 5 (binary 101), MOVEABLE and
		/// ATTACKABLE become true and the other sixteen become false.
		/// </summary>
		public void SetListEactorDate(string str, DynamicCharactor actor, uint num)
		{     
			#region 角色状态标记

			SetEactorDate(str, actor, BitState(0, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_MOVEABLE);//行走
			SetEactorDate(str, actor, BitState(1, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_TURNABLE);//转向
			SetEactorDate(str, actor, BitState(2, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_ATTACKABLE);//攻击
			SetEactorDate(str, actor, BitState(3, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_SKILLROTATABLE);  //普通攻击转向保留
			SetEactorDate(str, actor, BitState(4, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_BINDABLE);//释放绑点
			SetEactorDate(str, actor, BitState(5, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_USESKILLABLE);//使用技能
			SetEactorDate(str, actor, BitState(6, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_USEITEMABLE);//使用道具
			SetEactorDate(str, actor, BitState(7, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_IDLABLE);//发呆移动
			SetEactorDate(str, actor, BitState(8, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_DEATH);//死亡
			SetEactorDate(str, actor, BitState(9, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_HITABLE);//是否受伤
			SetEactorDate(str, actor, BitState(10, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_BLOCK);//格挡
			SetEactorDate(str, actor, BitState(11, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_BLOCKPRIM);//格挡
			SetEactorDate(str, actor, BitState(12, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_UNDEAD);//是否死亡
			SetEactorDate(str, actor, BitState(13, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_SEAL);//大招
			SetEactorDate(str, actor, BitState(14, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_SKILLMOVABLE);//技能影响移动
			SetEactorDate(str, actor, BitState(15, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_PHYSICSFIXED);//位置修正 
			SetEactorDate(str, actor, BitState(16, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_DISATTACKABLE);//攻击
			SetEactorDate(str, actor, BitState(17, num), CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_CLIENT_CONTROLDABLE);//不受服务器控制
			#endregion
		}

		/// <summary>
		/// Tests bit pos of num: for pos = 3 and num = 8, (8 &gt;&gt; 3) &amp; 1 is 1, so the
		/// result is true.
		/// </summary>
		public bool BitState(int pos, uint num)
		{

			if (((num >> pos) & 0x1) == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The enum value is cast to int and used as the state id, and the flag is written
		/// whichever way it points.
		/// </summary>
		public void SetEactorDate(string str, DynamicCharactor actor, bool flags, CharactorDataDefine.EACTORDATA BitEactorDate)
		{
			if (flags == false)
			{
				actor.SetState((int)BitEactorDate, false);

			}
			else
			{
				actor.SetState((int)BitEactorDate, true);
			}
		}

		/// <summary>
		/// 获取异常的参数 方便时时获取
		/// </summary>
		/// <returns></returns>
		public AddAbnormalArgs GetArgs()
		{
			// Null until Enter has run; the manager reads it to match instant effects and to fill
			// the removal event.
			return m_Args;
		}

		public float ATime
		{
			// The base class never writes abm, so ATime is 0 unless a derived action assigns it.
			get { return abm; }
		}

		public SkillParam Param
		{
			// Taken from the arguments in Enter; Exit reads its SkillID.
			get { return m_param; }
		}

		/// <summary>处理事件逻辑</summary>
		protected void _OnRequestDead(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// 上下文
		/// </summary>
		protected DynamicCharactor Context
		{
			get { return m_context; }
		}

		protected virtual bool Enable
		{
			get { return m_bEnable; }
			set { m_bEnable = value; }
		}

		#region Private Member Varible

		/// <summary>
		/// 参数
		/// </summary>
		private SkillParam m_param;

		/// <summary>
		/// 上下文
		/// </summary>
		private DynamicCharactor m_context;

		/// <summary>
		/// 是否可用
		/// </summary>
		private bool m_bEnable;

        /// <summary>
        /// 保存数据
        /// </summary>
	    private AddAbnormalArgs m_Args = null;


		protected float abm;
		#endregion
	}
}
