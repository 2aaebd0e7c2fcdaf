/*
 * Turns level events into movement, rotation and summoner-skill requests for one hero character.
 * Setting Context detaches the four event handlers and attaches them again only for a hero on the
 * player's team. Joystick-move events turn the hero toward the stick angle. For the main stick
 * they also request the idle action and raise MoveControl, and move-end clears it. Input-control
 * events set m_bEnableInput and m_RotateEnable, which gate those handlers and rotation. The object
 * is pooled, and Dispose resets Context and both flags before it is optionally recycled.
 */
using System;
using System.IO;
using xGameUtility;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController
{
    public class PlayerInputController : TPoolClass<PlayerInputController>, IClear, IDisposable2, IController<selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor>
    {

        public enum MouseButtons
        {
            LEFT_BUTTON = 0,
            RIGHT_BUTTON = 1,
            MID_BUTTON = 2,
        }
        private const float FIXUP = 180f;
        private const float FIXDOWN = -180f;

        private DynamicCharactor m_context;
        /// <summary>
        /// Gates both joystick handlers and the OpIndex 2 summoner path. It is set only by
        /// input-control events and is restored to true in Dispose.
        /// </summary>
        private bool m_bEnableInput = true;
        /// <summary>
        /// Passed to RotateMove on every accepted stick event. Only the four hero role IDs listed
        /// in _OnInputControllEvent can have it turned off; every other hero is forced back to
        /// true.
        /// </summary>
        private bool m_RotateEnable = true;
        /// <summary>
        /// 技能控制
        /// </summary>
        protected TCharactorFSMController<DynamicCharactor> m_fsmcontroller;
        public PlayerInputController()
        {

        }


        public void Save(BinaryWriter bw)
        {
        }

        public bool Load(BinaryReader br)
        {
            return true;
        }

        #region IController
        public DynamicCharactor Context
        {
            get { return m_context; }
            // The equality check keeps a repeated assignment of the same character from detaching
            // and reattaching anything.
            set
            {
                if (m_context != value)
                {
                    // Listeners are removed before the assignment, so the old character stops
                    // receiving input even when the new value is null, and a later
                    // AddEventListener never stacks a second copy.
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE, _OnJoystickMove);
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE_END, _OnJoystickMoveEnd);
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, _OnInputControllEvent);
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_SKILLEFFECT_ACTION, _OnRequestSummonEffectEvent);

                    m_context = value;
                    // Cleared so that the next skill-stick check fetches the FSM controller of the
                    // new character rather than the old one.
                    m_fsmcontroller = null;
                    if (m_context != null)
                    {
                        // Characters on other teams, and non-hero role types, keep no listeners at
                        // all, so this controller stays inert for them.
                        if (m_context.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && m_context.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTOR_HERO)
                        {
                            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE, _OnJoystickMove);
                            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE_END, _OnJoystickMoveEnd);
                            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, _OnInputControllEvent);
                            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_SKILLEFFECT_ACTION, _OnRequestSummonEffectEvent);
                        }
                    }
                }
            }
        }

        public int Update(float fElpaseTime)
        {
            return 0;
        }

        /// <summary>
        /// 逻辑更新
        /// </summary>
        /// <param name="fElpaseTime"></param>
        /// <returns></returns>
        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        {
        }
        #endregion
        #region IPoolable 成员(通用接口)
        public void Reset()
        {

        }

        /// <summary>
        /// 清理资源并入池
        /// </summary>
        /// <param name="bShouldRecycle">是否释放内存</param>
        public void Dispose(bool bShouldRecycle)
        {
            // Goes through the Context setter, which detaches all four listeners before the object
            // can be reused from the pool.
            Context = null;
            m_bEnableInput = true;
            m_RotateEnable = true;
            if (bShouldRecycle)
            {
                // With bShouldRecycle false the object is only reset and stays with its caller.
                TPoolClass<PlayerInputController>.Recycle(this);
            }
        }
        #endregion
        
        #region IClear 成员
        public void Clear()
        {
        }
        #endregion




        //角色移动
        private void _OnJoystickMove(object sender, EventArgs param)
        {
            // Checks run in this order: input enabled, battle started, main hero, physical state
            // allowed, JoystickMoveArgs payload, stick check, and no blocking abnormal. The first
            // failure silently drops the event.
            if (!m_bEnableInput)
            {
		         return;
            }

            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
            {
                return;
            }

            // Subscription only checks team and role, so this narrows handling to the single hero
            // currently controlled.
            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }

            bool bcanmovestate = false;
            m_context.GetState((FSMType)FSMStateType.FSMVariable_IsCanPhysicalState, out bcanmovestate);
            if (!bcanmovestate)
            {
                return;
            } 

            JoystickMoveArgs ma = param as JoystickMoveArgs;
            if (ma == null)
            {
                return;
            }
            
            ///技能摇杆有CD
            if (!_CheckjoystickState(ma.joysticktype, ma.joystickNum))
            {
                return;
            }

               // While the hero has any of these five abnormal effects, stick input neither
               // rotates nor moves it.
               if ( TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID, AbnormalActionDefine.AbnormalType.ABL_DIZZY) 
                || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID,AbnormalActionDefine.AbnormalType.ABL_SPRINT)
                || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID,AbnormalActionDefine.AbnormalType.ABL_HITDOWN)
                || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID,AbnormalActionDefine.AbnormalType.ABL_HITBACK)
                || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID,AbnormalActionDefine.AbnormalType.ABL_TERRIFY))//不断改变方向
            {
                return;
            }

            bool bRotateState = false;
            m_context.GetState((FSMType)FSMStateType.FSMVariable_ActorCanRotateState, out bRotateState);
            // Rotation runs for skill sticks too, before the main-stick filter below. With t =
            // Time.deltaTime*10*π and deltaTime 0.02, t ≈ 0.63, so each event covers about 63% of
            // the remaining turn toward ma.angle. Quaternion.Lerp clamps t at 1, so frames longer
            // than about 0.032 s snap straight to the angle.
            if (bRotateState)	
		    {
                m_context.RotateMove( 
                    Quaternion.Lerp(m_context.CRotation, 
                    Quaternion.Euler(new Vector3(0, ma.angle, 0)), Time.deltaTime * 10 * Mathf.PI), m_RotateEnable);
            }
            // 只接受主摇杆的控制
            if (ma.joystickNum != 0)
            {
                return;
            }
            
            // The idle request goes out through the level event manager with joystick-move as its
            // source, before MoveControl is raised. The flag is written only when it is still
            // false.
            _ActorChangeState();
            if (!m_context.MoveControl.Value)
            {
                m_context.MoveControl.Value = true;
            }
        }

        /// <summary>
        /// skillid receives ma.joysticktype. Returns false when the actor is invalid or its control
        /// flag is false. The main stick (stickIndex 0) always passes after that. A skill stick passes
        /// only while the FSM is in the skill state for that skill's index.
        /// </summary>
        private bool _CheckjoystickState(int skillid,int stickIndex)
        {
             if (!CharactorHelper.IsValid(Context))
            {
                return false;
            }
             bool bmovestate = false;
             // When GetState itself returns false, the control flag is not consulted and the check
             // goes on.
             if (Context.GetState((FSMType)FSMStateType.FSMVariable_ActorCanControlState, out bmovestate))
            {
                 if (!bmovestate)
                {
                    return false;
                }    
            }

            if(stickIndex==0)
            {   
                return true;
            }
            if (m_fsmcontroller == null)
            {
                m_fsmcontroller = Context.GetController<TCharactorFSMController<DynamicCharactor>>();
            }

            Actor.HeroSkillModel model = Context.GetSkillModelBySkillID(skillid);
            // Skill states are taken as consecutive from ACTOR_FSMSTATE_SKILL1. A model with index
            // 2 therefore passes only while the current state is SKILL1 + 2.
            if (model != null && m_fsmcontroller !=null && m_fsmcontroller.CurrentState == ActorStateEnum.ACTOR_FSMSTATE_SKILL1 + model.index)
            {
                return true;
            }
            return false;
        }

        private void _OnJoystickMoveEnd(object sender, EventArgs param)
        {
            if (!m_bEnableInput)
		    {
		        return;
		    }

            JoystickMoveArgs ma = param as JoystickMoveArgs;
            // Only releasing the main stick stops movement; releasing a skill stick leaves
            // MoveControl as it is.
            if (ma == null || ma.joystickNum!=0) //摇杆松开才重置状态
            {
                return;
            }

            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }

            // This is skipped while input is disabled, which is why _OnInputControllEvent clears
            // MoveControl itself on disable.
            m_context.MoveControl.Value = false;
        }

        //释放召唤师技能
        private void _OnRequestSummonEffectEvent(object sender, EventArgs param)
        {
            // The request must come from this main hero as raiser, and both the raiser and the
            // target actor IDs must resolve to valid characters.
            if (!TSingleton<LevelInfoManager>.GetInstance().BattleOpened)
            {
                return;
            }

            if (m_context == null)
            {
                return;
            }

            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }
            
            RequestSkilleffectEvent sse = param as RequestSkilleffectEvent;
            if (sse == null)
            {
                return;
            }

            if (m_context.InstanceID != sse.RasierID)
                {
                    return;
                }

            DynamicCharactor rasier = DynamicCharactorMgr.GetInstance().FindCharactor(sse.RasierID);
            if (!CharactorHelper.IsValid(rasier))
            {
                return;
            }

            
            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(sse.TargetActorID);
            if (!CharactorHelper.IsValid(target))
            {
                return;
            }
 
            // For skill effect 1501 with UsedSkillFlash set, a log line replaces the state packet.
            // In every other case the packet is sent before the local effect is even attempted,
            // and whether that effect succeeds does not affect the packet.
            if(TSingleton<LevelInfoManager>.GetInstance().UsedSkillFlash && sse.skilleffect == 1501)
            {
                DevDebug.Log("LevelInfoManager.GetInstance().UsedSkillFlash==");
            }
            else
            {
                // The packet carries the raiser ID, its x and z position, its yaw and the
                // special-attack state byte, plus its team and AI type.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((Int16)CommunicationProtocolType.FSMStateChange, new object[] { rasier.InstanceID, (float)rasier.transform.position.x, (float)rasier.transform.position.z, rasier.CRotation.eulerAngles.y, (byte)ActorStateEnum.ACTOR_FSMSTATE_ATTACK_SPECIAL }, rasier.TeamID, (int)rasier.AIType);
            }

            // OpIndex 1 applies the effect without consulting m_bEnableInput. OpIndex 2 requires
            // input to be enabled. In both, the hero itself is the raiser and the only entry in
            // listTarget. Any other OpIndex only sends the packet.
            if (sse.OpIndex == 1)
            {
                SkillParam param1 = SkillParam.AutoCreate();
                param1.raiser = m_context;

                param1.listTarget.Add(m_context);

                if (UseHeroSkillHelper.RequestUseSummonerEffect(SkillOrg.SKILL_ORG_SUMMONER, sse.skilleffect, param1))
                {
                    _ActorChangeState();
                }
            }
            else
            if (sse.OpIndex == 2)
            {
                if (m_bEnableInput)
                {
                    SkillParam param2 = SkillParam.AutoCreate();
                    param2.raiser = m_context;

                    param2.listTarget.Add(m_context);


                    if (UseHeroSkillHelper.RequestUseSummonerEffect(SkillOrg.SKILL_ORG_SUMMONER, sse.skilleffect, param2))
                    { 
                        _ActorChangeState();

                        if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                        {
                            TimeArgs tr = TEventArgs<TimeArgs>.AutoCreate();
                            // Raised only in PVE and only after the effect request succeeded, with
                            // countop set to -1.
                            tr.countop = -1;
                            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_SKILLEFFECT_SUCCEE, null, tr);
                        }
                    }
                }
            }
        }

        private void _ActorChangeState()
        {
            // The action change is requested through an event with m_context as sender, rather
            // than by calling the FSM directly.
            ChangeActionArgs param = TEventArgs<ChangeActionArgs>.AutoCreate();
            param.actionStatus = ActorStateEnum.ACTOR_FSMSTATE_IDLE;
            param.operationt_changesource =  OperationTypeSource.OTS_JOYSTICKMOVE;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, param);
        }
        private void _OnInputControllEvent(object sender, EventArgs param)
        {
            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }

            DynamicCharactor ActorSender = sender as DynamicCharactor;
            if (ActorSender == null)
            {
                return;
            }

            // Input-control events are broadcast, so only the ones whose sender is this hero are
            // applied.
            if (ActorSender.InstanceID != m_context.InstanceID)
            {
                return;
            }

            InputControllEvent ice = param as InputControllEvent;
            if (ice == null)
            {
                return;
            }

            m_bEnableInput = ice.Enable;
            // Only these four role IDs take RotateEnable from the event; every other hero has
            // rotation re-enabled on each input-control event.
            if (m_context.staticData.RoleID == (int)HeroType.HeroId_211 
                || m_context.staticData.RoleID == (int)HeroType.HeroId_427 
                || m_context.staticData.RoleID == (int)HeroType.HeroId_206
                || m_context.staticData.RoleID == (int)HeroType.HeroId_430)
            {
                m_RotateEnable = ice.RotateEnable;
            }
            else
            {
                m_RotateEnable = true;
            }
            if (!m_bEnableInput)
            {
                // Disabling input also halts current movement, because the move-end handler
                // ignores events while input is off.
                m_context.MoveControl.Value = false;
            }
        }
    }
}
