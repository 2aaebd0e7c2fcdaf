/*
 * Replaces the buffed actor with a second actor built from a role id for as long as the buff runs,
 * and restores the original when the buff stops. Outside PVP, Start spawns the replacement, plays
 * a linking effect from the original to it and hands control over through ChangeCharactorHelper.
 * In PVP the same swap runs only when a model-change event for Context arrives. The swap, the
 * restore in Stop and the death handler all share m_ChangeActor, m_bparam and m_Targeter, and Stop
 * reads them before its closing _Reset clears them. When flag 1 is set, the main hero's current
 * enemy follows each swap in both directions.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.RemoteScript.DataMgr;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction29 : DynamicActorBuff
    {
        private Color m_clrDamage = Color.red;

        /// <summary>
        /// Holds the swapped-out actor only when the main hero was targeting it at swap time. It
        /// marks that the hero's enemy should move to the other actor once the swap finishes.
        /// </summary>
        private DynamicCharactor m_Targeter = null;

        /// <summary>
        /// Flags read from params 1 to 9 in Start and passed to
        /// ChangeCharactorHelper.SetActiveActor on every swap and restore. Index 1 also gates the
        /// enemy retargeting in _SetChangeTaregt.
        /// </summary>
        private bool[] m_bparam = new bool [10];
        /// <summary>
        /// Skill effect id taken from param 7, the same param that sets flag 6.
        /// </summary>
        private  int m_lineeffect = 0;
        /// <summary>
        /// Role id of the replacement: param 0 in Start, or the event's role id in PVP.
        /// </summary>
        private int m_roleid = 0;
        /// <summary>
        /// Seconds since the last periodic tick.
        /// </summary>
        private float m_fCurCD = 0f;

        /// <summary>
        /// The actor shown in place of Context while the buff runs. It is spawned in Start, or
        /// reused or spawned in _OnChangeModel.
        /// </summary>
        private DynamicCharactor  m_ChangeActor =null;

        public BuffBaseAction29()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            // A buff that has not started gets no time counted and no checks.
            if (State == BuffState.EBS_NONE)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;

            // In PVE, if Context's state 3001 reads false, the buff ends early and skips the
            // duration and tick checks.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                if (Context != null)
                {
                    bool flage = true;
                    Context.GetState(3001, out flage);
                    if (flage == false)
                    {
                        State = BuffState.EBS_STOP;
                        base.Update(fElpaseTime);
                        return;
                    }
                }

            }
           

            // A zero or negative fLastedTime means no time limit. With fLastedTime 10, the buff
            // ends on the first frame where the summed elapsed time reaches 10.
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;

            if (m_fCurCD >= m_param.fCDTime)
            {
                _OnCDTime();
                // The counter is set back to 0 rather than reduced by fCDTime, so any overshoot
                // past the period is dropped.
                m_fCurCD = 0f;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            // _Reset sets m_bparam to null, so the array must be allocated again after it and
            // before the flags are read.
            _Reset();
            m_bparam = new bool[10];

            // These listeners are removed in Stop, whether or not Context is still valid.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CHANGEMODEL_SYC, _OnChangeModel);


            // Flag 0 is inverted and is set when param 1 is 0. Flag 6 is set by any nonzero param
            // 7, while the other flags need exactly 1. For example, param 3 = 2 leaves flag 2
            // false, but param 7 = 2 sets flag 6.
            m_bparam[0] = Data.GetParam(1) ==0? true:false;
            m_bparam[1] = Data.GetParam(2) == 1 ? true : false;
            m_bparam[2] = Data.GetParam(3) == 1 ? true : false;
            m_bparam[3] = Data.GetParam(4) == 1 ? true : false;
            m_bparam[4] = Data.GetParam(5) == 1 ? true : false;
            m_bparam[5] = Data.GetParam(6) == 1 ? true : false;
            m_bparam[6] = Data.GetParam(7) == 0 ? false : true;
            m_bparam[7] = Data.GetParam(8) == 1 ? true : false;
            m_bparam[8] = Data.GetParam(9) == 1 ? true : false;
            m_lineeffect = Data.GetParam(7);

            // In PVP nothing is spawned here; the swap waits for ELE_CHANGEMODEL_SYC to reach
            // _OnChangeModel.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
            {
               
                // The hero's targeting of Context is recorded before the swap. After
                // SetActiveActor hides Context, the call with the replacement moves the hero's
                // enemy over to it.
                _SetChangeTaregt(Context, true);

                m_roleid = Data.GetParam(0);
                // The replacement appears at Context's skill transform, on Context's team and tied
                // to Context's instance id.
                m_ChangeActor = CharactorHelper.ChangeroleModel(m_roleid, Context.Skilltransform.position,1, Context.TeamID, Context.InstanceID);

                _InvokeEffect();
                ChangeCharactorHelper.SetActiveActor(false, Context, m_ChangeActor, m_bparam);

                _SetChangeTaregt(m_ChangeActor, false);
            }

            return true;
        }

        private void _InvokeEffect()
        {
            // Needs both actors to be valid. The effect m_lineeffect is raised by Context with the
            // replacement as its only target.
            if (!CharactorHelper.IsValid(Context) || !CharactorHelper.IsValid(m_ChangeActor))
                return;

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.listTarget.Add(m_ChangeActor);

            TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffectPVE(m_lineeffect, param);
        }

        public override void Stop()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CHANGEMODEL_SYC, _OnChangeModel);
            if (CharactorHelper.IsValid(Context))
            {

                // This local State hides the buff's State property inside the block. It stays -1
                // when there is no replacement or the replacement has no FSM controller.
                int State = -1;
                // Runs before the restore so that the hero's targeting of the replacement is
                // recorded. The matching call with Context at the end of this block then moves the
                // hero's enemy back.
                _SetChangeTaregt(m_ChangeActor, true);
                if (m_ChangeActor != null && m_ChangeActor.GetController<TCharactorFSMController<DynamicCharactor>>() != null)
                {
                    State = m_ChangeActor.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState;
                }

                // When Context belongs to the main hero's master, the active hero instance id
                // points back at Context.
                if (Context.OwnerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
                {
                    TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId = Context.InstanceID;   
                }


                ChangeCharactorHelper.SetActiveActor(true, Context, m_ChangeActor, m_bparam);

                DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());


                // Runs only when the main hero id is not Context, no valid actor has that id, and
                // Context is on the player team. Context then becomes its team's active hero, and
                // input is re-enabled through ELE_ACTOR_INPUT_CONTEOLL.
                if ( TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() != Context.InstanceID
                     && CharactorHelper.IsValid(actor) == false
                     && TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == Context.TeamID)
                {
                    TSingleton<LevelInfoManager>.GetInstance().SetTeamActiveHeroID(Context.TeamID, Context.InstanceID);

                    InputControllEvent eventinput = TEventArgs<InputControllEvent>.AutoCreate();
                    eventinput.Enable = true;

                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, Context, eventinput);
                }

                SkillParam param = SkillParam.AutoCreate();
                param.raiser = Context;
                param.listTarget.Add(Context);
                param.loc = Context.transform.position;

                // If the replacement was in ST_CUSTOM1 when the buff ended, skill 1030000 is
                // requested for Context's team. The request has Context as raiser and target, at
                // Context's position.
                if (State == (int)STATE_FSM_DEFINE.ST_CUSTOM1)
                {
                    UseHeroSkillHelper.RequestUseSkill(Context.TeamID, 1030000, param);
                }

                _SetChangeTaregt(Context, false); 
                _ResetShader(false);
            }

            // _Reset comes last because every step above still reads m_ChangeActor or m_bparam.
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction29();
        }

        /// <summary>
        /// Maps true to mask 1 and false to mask 0. Stop calls it with false.
        /// </summary>
        protected void _ResetShader(bool flags)
        {
            if (flags == true)
            {
                Context.ShaderColorMask = 1;
            }
            else
            {
                Context.ShaderColorMask = 0;
            }
        }

        /// <summary>
        /// Entry point for the PVP swap. It ignores args of any other type and events whose master
        /// is not Context.
        /// </summary>
        protected void _OnChangeModel(object sender, System.EventArgs e)
        {
            PvpChangeModelArgs args = e as PvpChangeModelArgs;

            if (args == null)
            {
                return;
            }

            if (Context == null)
                return;

            if (Context.InstanceID != args.masterid)
                return;

            m_roleid = args.roleid;

            // If Context is the main hero, the active hero instance id moves to the incoming
            // actor.
            if (args.masterid == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId = args.intanceid;
            }

            _SetChangeTaregt(Context, true);

            // Reuses an actor already registered under the event's instance id and reactivates its
            // game object; otherwise it spawns one with that id.
            DynamicCharactor check = DynamicCharactorMgr.GetInstance().FindCharactor(args.intanceid);
            if (check != null)
            {
                m_ChangeActor = check;
                m_ChangeActor.gameObject.SetActive(true);
            }
            else
            {
                m_ChangeActor = CharactorHelper.ChangeroleModel(
                m_roleid,
                Context.Skilltransform.position,
                1,
                Context.TeamID,
                Context.InstanceID,
                args.intanceid);
            }


            _InvokeEffect();
            ChangeCharactorHelper.SetActiveActor(false, Context, m_ChangeActor, m_bparam);

            _SetChangeTaregt(m_ChangeActor, false);
        }

        /// <summary>
        /// Ends the buff only when the actor that died is the current replacement. Outside PVP,
        /// processdead is applied to Context before the stop.
        /// </summary>
        protected void _OnActorDead(object sender, System.EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;

            if (!CharactorHelper.IsValid(actor))
            {
                return;
            }

            if (!CharactorHelper.IsValid(m_ChangeActor))
            {
                return;
            }

            if (actor.InstanceID != m_ChangeActor.InstanceID)
            {
                return;
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
            {
                ChangeCharactorHelper.processdead(Context);
            }

            Stop();
        }

        /// <summary>
        /// Works in two phases. With state true, it stores tar in m_Targeter if the main hero's
        /// CurrentEnemy is tar, and otherwise clears m_Targeter. With state false, it switches the
        /// hero's enemy to tar only if a target was stored. For example, if the hero fights
        /// Context, the true call stores Context and the later false call with the replacement
        /// retargets the hero to it. Nothing happens when the param is missing, flag 1 is off, or
        /// either actor is missing or dead.
        /// </summary>
        private void _SetChangeTaregt(DynamicCharactor tar, bool state)
        {
            if (m_param == null)
                return;

            if (m_bparam[1] == false)
                return;

            if (tar == null || tar.Alive.Value == false)
                return;

            DynamicCharactor Wingman = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
            if (Wingman == null || Wingman.Alive.Value == false)
                return;

            if (state)
            {
                if (Wingman.CurrentEnemy != tar)
                {
                    m_Targeter = null;
                    return;
                }

                m_Targeter = tar;
            }
            else
            {
                if (m_Targeter == null)
                {
                    return;
                }

                Wingman.ChangeCurrentEnemy(tar, false, false);
            }
        }

        private void  _OnCDTime()
        {

        }

        /// <summary>
        /// Clears all runtime state, including the flags array and the replacement reference.
        /// </summary>
        private void _Reset()
        {
            m_fCurCD = 0f;
            m_fCurLastTime = 0;
            m_ChangeActor = null;
            m_Targeter = null;
            m_bparam = null;
            m_lineeffect = 0;
        }

        /// <summary>
        /// Resets only the timers and role id, so the replacement, flags and event listeners stay
        /// in place across a restart.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0f;
            m_roleid = 0;
        }


    }
}
