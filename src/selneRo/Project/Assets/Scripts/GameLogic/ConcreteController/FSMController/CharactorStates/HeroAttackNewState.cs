/*
 * Runs a hero's normal-attack loop as a state in a character state machine. When a context is
 * attached, it resolves the attack skill ID and collects the numbered "new_" animation variants,
 * registering key-event handlers on each. It also recomputes swing timing whenever attack speed or
 * skill level changes. OnEnter plays the chosen clip and turns toward the current enemy, then
 * Update counts time until the swing ends and _OnUpdateEnd either starts another swing or requests
 * a change of action. Animation key events carry the actual hit, sound, effect and Lua work, and
 * each hit sets a wait that _CheckCanAttack uses to gate the next attack.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.Animation;
    using xGameData.Charactor;
    using xGameEngine.FX;
    using xGameUtility;
    using xGameUtility.Helper;
    using xGameUtility.Unilua;
    using System;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
    using selneRo.Project.Assets.Scripts.LevelScript.Actor;
    using selneRo.Project.Assets.Scripts.LevelScript;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;

    /// <summary>
    /// Pooled state object: Dispose puts the per-hero fields back to their starting values and can
    /// hand the instance back to TPoolClass&lt;HeroAttackNewState&gt;.
    /// </summary>
    public class HeroAttackNewState : CharactorIdleState
    {
        public delegate void OnAttackStart(DynamicCharactor dyCharactor,int animIndex, float speed);
        /// <summary>
        /// Skill whose animation and key events this state uses; taken from ExtraData key 0 when
        /// ExtraData exists, otherwise from staticData.AttackSkillID.
        /// </summary>
        protected int m_iAttackSkillID;

        /// <summary>
        /// Computed as attack speed times clip length / 1000; it drives m_fRelTotalPalyTime and the
        /// speed check, while SetAnimationSpeed is given _GetAnimSpeed() instead.
        /// </summary>
        protected float m_fAnimSpeed = 1.0f;

        /// <summary>
        /// Encrypted text of m_fAnimSpeed, written only for the main hero's master;
        /// _CheckAttackData skips its comparison while this is empty.
        /// </summary>
        protected string m_CheckSpeed = string.Empty;

        protected static string LUA_CALLBACK_FUN = "AnimationCallback";

        /// <summary>
        /// Variant clip names built by _InitAnimation, such as "new_atk_1" and "new_atk_2";
        /// m_icurAnimIndex is advanced after each fragment key and wrapped to 0 in
        /// _SelectAnimation.
        /// </summary>
        protected List<string> m_listAnimations = new List<string>();
        protected int m_icurAnimIndex;

        /// <summary>
        /// First and last entries of the current skill level's common attack keys, refreshed in
        /// _OnMasterAttackSpeedChanged; both default to 1.
        /// </summary>
        protected float m_fKeyStart = 1f;
        protected float m_fKeyEnd = 1f;

        /// <summary>
        /// Set when a fragment key lands a main hit; cleared on OnEnter and before each looped
        /// swing.
        /// </summary>
        protected bool m_KeyInvoke;

        /// <summary>
        /// Time spent in the current swing; when it reaches m_fRelTotalPalyTime the swing ends in
        /// Update.
        /// </summary>
        protected float m_fCurTime;
        protected float m_fRelTotalPalyTime = 0.0f;

        protected bool m_bEnableMove;

        /// <summary>
        /// Effects whose PlayEffect reported retTime -1; they are removed on exit, on Dispose and
        /// before each looped swing.
        /// </summary>
        protected List<FXActor> m_listLoopEffect = new List<FXActor>();

        /// <summary>
        /// Lua state for EKT_LUA_EVENT keys; _CmpSkillLuaEvent does nothing while it is null.
        /// </summary>
        protected xGameLuaMgr m_luaState;

        private List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();

        /// <summary>
        /// Counts sound keys so audio plays only when the step is 0. With the default max step 1,
        /// the counter goes 0→1 on a playing key and 1→2→0 on the next silent one, so every second
        /// sound key is heard.
        /// </summary>
        private int m_iCurrentAttackSoundStep;

        private static int m_siAttackSoundMaxStep = 1;

        /// <summary>
        /// Seconds between entries after which the sound step restarts at 0.
        /// </summary>
        private static float m_sfAttackSoundElapseTime = 120.0f;
        private float m_fLastEnterTime;

        /// <summary>
        /// Seconds after m_fLastAttackTime during which _CheckCanAttack refuses while the
        /// controller state is below UAS_HEROATTACK; m_fCurAtkSpeed is the attack speed used to
        /// derive it.
        /// </summary>
        private float m_fAttackWaitTime = 1.0f;
        private float m_fCurAtkSpeed = 1000f;
        private float m_fLastAttackTime;

        /// <summary>
        /// Fraction of m_fRelTotalPalyTime that must pass before a forced interrupt is allowed;
        /// fragment keys overwrite it with CanInterruptTime / TotalReleaseTime.
        /// </summary>
        private float forcelange = 0.3f;

        private static bool m_sbInit;
        /// <summary>
        /// Enemy captured when a swing starts, so the hit lands on it even if CurrentEnemy changes
        /// mid-swing.
        /// </summary>
        private DynamicCharactor m_OnTarget;
        private bool m_DataSafe = false;
        /// <summary>
        /// Static copy of the client data-safe parameter, true only when it equals 1; each instance
        /// copies it into m_DataSafe.
        /// </summary>
        private static bool m_sbDataSafe;
        public HeroAttackNewState()
        {
            // These combat parameters are static, so they are read once for all instances.
            // The data-safe flag is kept in a static field too and copied to m_DataSafe by every
            // instance.
            if (!m_sbInit)
            {
                // The out argument is written regardless of the result, so a missing parameter
                // falls back to 1 here.
                if (!TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_HERO_ATTACK_SOUND_MAX_TIMES, out m_siAttackSoundMaxStep))
                {
                    m_siAttackSoundMaxStep = 1;
                }

                int iTmp = 120;
                // The value is copied only when the parameter exists, so a missing one keeps the
                // 120-second default.
                if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_HERO_ATTACK_SOUND_RESET_TIME, out iTmp))
                {
                    m_sfAttackSoundElapseTime = iTmp;
                }
                int filter = 0;
                if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_CLIENT_DATASAFE, out filter))
                {
                    m_sbDataSafe = filter == 1;
                }

                m_sbInit = true;
            }
            m_DataSafe = m_sbDataSafe;
        }

        public override bool CanInterrupt(int iIndex)
        {
            // Every state index may interrupt this one.
            return true;
        }

        public override bool CanForceInterrupt(int iTargetIndex)
        {
            // Time is measured from the last OnEnter, not from looped swings. Example: a 1.2 s
            // swing with forcelange 0.3 allows a forced interrupt after 0.36 s.
            if( Time.time - m_fLastEnterTime > m_fRelTotalPalyTime * forcelange  )
            {
                return true;
            }
            return false;
        }

        public override bool TryChange()
        {
            // Without a context nothing can be checked; otherwise the timing and target gate in
            // _CheckCanAttack decides.
            if (m_context == null)
            {
                return false;
            }
            else
            {
                return  _CheckCanAttack();
            }
        }

        public override bool OnEnter()
        {
            if (m_context == null)
            {
                return false;
            }
            if(m_context.CurrentEnemy == null)
            { 
            }
            // _OnEnter selects and plays the clip before the timer and target are set up below.
            if (!_OnEnter())
            {
                Debug.LogError("HeroAttackState : OnEnter(): base.OnEnter() fail.");
                return false;
            }
            float curTime = Time.time;

            // Example: with a 120 s reset time, re-entering 130 s after the last entry restarts
            // the sound step, so the next sound key is heard.
            if (curTime - m_fLastEnterTime > m_sfAttackSoundElapseTime)
            {
                m_iCurrentAttackSoundStep = 0;
            }
            m_fLastEnterTime = curTime;

            if (m_strAnimName != string.Empty && m_context.animation != null)
                m_context.animation.SetAnimationSpeed(m_strAnimName, _GetAnimSpeed());

            if (m_context.CurrentEnemy != null)
            {
                // The target is fixed here for the whole swing; without an enemy it stays null and
                // fragment keys land no hit.
                m_OnTarget = m_context.CurrentEnemy;
                m_context.RotateToPosistion(m_context.CurrentEnemy.transform.position);
            }
            else
            {
                m_OnTarget = null;
            }         
            // Restarting the timer lets Update measure the new swing from zero.
            m_fCurTime = 0.0f;
            m_KeyInvoke = false;
            return true;
        }

        /// <summary>
        /// Selects the clip and plays it only if it exists and normalAttackControl is set, then
        /// enables actor input through a level event. It sets m_bRunning, which _OnAnimKeyEvent
        /// requires.
        /// </summary>
        private bool _OnEnter()
        {
            if (m_context == null)
            {
                return false;
            }

            _SelectAnimation();

            if (m_strAnimName != string.Empty && m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName) && m_context.normalAttackControl)
            {
                m_context.animation.Play(m_strAnimName, true);
                m_AniState = m_context.animation.GetAnimationState(m_strAnimName);
            }

            InputControllEvent inputArgs = TEventArgs<InputControllEvent>.AutoCreate();
            inputArgs.Enable = true;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, inputArgs);

            m_bRunning = true;
            return true;
        }

        public override bool OnExit()
        {
            // If the base exit fails, loop effects are left in place.
            if (!base.OnExit())
            {
                Debug.LogError("HeroAttackState : OnExit(): !base.OnExit() .");
                return false;
            }

            _ResetLoopEffect();
            return true;
        }

        /// <summary>
        /// Returns 1 on the frame a swing finishes and 0 otherwise; _OnUpdateEnd resets m_fCurTime.
        /// Example: a 0.8 s swing at 0.016 s frames ends on the 50th frame.
        /// </summary>
        public override int Update(float fElapseTime)
        {
            m_fCurTime += fElapseTime;
            if (m_fCurTime >= m_fRelTotalPalyTime)
            {
                _OnUpdateEnd();
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Subscribes to skill ID, skill level, attack speed and normal-attack CD changes.
        /// OnRemoveContextCallback must remove the same listeners.
        /// </summary>
        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);
            if (context != null)
            {
                if (context.ExtraData != null)
                {
                    int NetAttackTypeteamkey = 0;
                    // ExtraData key 0 holds the attack skill ID; the change listener is added only
                    // when that key can be read.
                    if (context.ExtraData.GetValue(NetAttackTypeteamkey, out m_iAttackSkillID))
                    {
                        HeroSkillModel pData = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
                        if (pData != null)
                        {
                            pData.level.AddListener(_SkillLevelChanged);
                        }
                        context.ExtraData.AddDataChangeListener(NetAttackTypeteamkey, _OnAttackSkillIDChanged);
                    }
                }
                else
                {
                    m_iAttackSkillID = m_context.staticData.AttackSkillID;
                    HeroSkillModel pData = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
                    if (pData != null)
                    {
                        pData.level.AddListener(_SkillLevelChanged);
                    }
                }                

                // Speed changes recompute the swing length, and CD changes clear the attack wait.
                context.DynamicData.AddDataChangeListener((int)EnumAttribute.ATTACK_SPEED, _OnMasterAttackSpeedChanged);
                context.NormalAttackCD.AddListener(NormalAttackCDChanage);
            }
        }

        protected void OnMdlChanged(GameObject newObj)
        {
            // _InitAnimation returns early only while m_strAnimName equals the raw skill animation
            // name. After a build it normally holds a "new_" name, so a model change rebuilds the
            // list.
            _InitAnimation(m_iAttackSkillID);
        }

        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            // Uses the current m_iAttackSkillID to find the level listener, so it must still be
            // the ID that listener was added for.
            context.NormalAttackCD.RemoveListener(NormalAttackCDChanage);
            context.DynamicData.RemoveDataChangeListener((int)EnumAttribute.ATTACK_SPEED, _OnMasterAttackSpeedChanged);
            if (context.ExtraData != null)
            {
                int key = 0;
                context.ExtraData.RemoveDataChangeListener(key, _OnAttackSkillIDChanged);
            }

            HeroSkillModel pData = context.GetSkillModelBySkillID(m_iAttackSkillID);
            if (pData != null)
            {
                pData.level.RemoveListener(_SkillLevelChanged);
            }

            // Callbacks and the variant list are cleared only when an animation component exists.
            if(context.animation != null)
            {
                context.animation.ClearAllCallbacks();
                m_listAnimations.Clear();
            }
            base.OnRemoveContextCallback(context);
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // The base is always told not to recycle, so only this class returns the object to its
            // own pool below.
            base.Dispose(false);

            // Loop effects are removed before m_listLoopEffect is cleared, so no effect is left
            // running untracked.
            _ResetLoopEffect();

            m_fAnimSpeed = 1.0f;
            m_iAttackSkillID = 0;
            m_listAnimations.Clear();
            m_icurAnimIndex = 0;
            m_fKeyStart = 1f;
            m_fKeyEnd = 1f;
            m_fCurTime = 0.0f;
            m_fRelTotalPalyTime = 0.0f;
            m_listLoopEffect.Clear();
            m_bEnableMove = false;
            m_luaState = null;
            m_listTmp.Clear();
            m_iCurrentAttackSoundStep = 0;
            m_fLastEnterTime = 0.0f;
            m_fLastAttackTime = 0f;

            m_fAttackWaitTime = 1.0f;
            m_fCurAtkSpeed = 1000f;
            m_OnTarget = null;
            m_CheckSpeed = string.Empty;

            if (bShouldRecycle)
            {
                TPoolClass<HeroAttackNewState>.Recycle(this);
            }
        }
        /// <summary>
        /// Non-ranged heroes cycle through variants in order; ranged heroes pick a variant by
        /// distance to the enemy. An empty list leaves m_strAnimName unchanged.
        /// </summary>
        protected override void _SelectAnimation()
        {
            if(m_context.staticData.DamageType != CharactorDataDefine.EATKDMGTYPE.RANGEATTACK)
            {
                if (m_listAnimations.Count > 0)
                {
                    if (m_icurAnimIndex >= m_listAnimations.Count)
                    {
                        m_icurAnimIndex = 0;
                    }
                    m_strAnimName = m_listAnimations[m_icurAnimIndex];
                }
            }
            else
            {
                if (m_listAnimations.Count > 0 && CharactorHelper.IsValid(m_context) && CharactorHelper.IsValid(m_context.CurrentEnemy))
                {
                    //计算距离
                    float fDistance = xGameObjectUtility.DistanceWithBound(m_context.transform.position, m_context.colliderRaidus, m_context.CurrentEnemy.transform.position, m_context.CurrentEnemy.colliderRaidus);
                    // Splits attack range into equal bands, one per variant. Example: range 6 with
                    // 3 variants gives bands of 2, so distance 4.5 picks index 2, and distance 7
                    // gives 3, which is clamped to 2.
                    float fOneStepLength = m_context.GetCharactorAttackRange(TSingleton<GameConfigMgr>.GetInstance().ClientAttributeModifyRate) / m_listAnimations.Count;
                    //选择以collider为中心的动作
                    int iActionIndex = (int)(fDistance / fOneStepLength);
                    iActionIndex = Mathf.Max(Mathf.Min(iActionIndex, m_listAnimations.Count - 1), 0);
                    m_strAnimName = m_listAnimations[iActionIndex];
                }
            }

        }

        private void NormalAttackCDChanage(bool cur, bool last)
        {
            // A true CD flag is consumed by setting it back to false and clearing the attack wait.
            if (cur)
            {
                m_context.NormalAttackCD.Value = false;
                SetAttackCD();
            }

        }

        /// <summary>
        /// Recomputes playback rate, swing length and attack keys, but only when the current clip
        /// exists. Swing length works out to 1000 / curSpeed seconds, independent of clip length.
        /// Example: speed 1250 and clip 0.8 s give m_fAnimSpeed 1.0 and a 0.8 s swing.
        /// </summary>
        protected void _OnMasterAttackSpeedChanged(int curSpeed, int lastSpeed)
        {
            if (m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName))
            {
                m_fAnimSpeed = (((float)curSpeed) * (m_context.animation.GetAnimationLength(m_strAnimName)) / 1000);
                // Rates at or below 0.1 fall back to 1.0, in which case the swing lasts exactly
                // the clip length.
                if(m_fAnimSpeed <= 0.1f)
                {
                    m_fAnimSpeed = 1.0f;
                }

                m_fCurAtkSpeed = curSpeed;


                // Records the encrypted speed that _CheckAttackData later compares against.
                if (m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
                {
                    m_CheckSpeed = TSingleton<LevelInfoManager>.GetInstance().EncryptSpeed(m_fAnimSpeed.ToString());
                }

                if (m_strAnimName != string.Empty && m_context.animation != null)
                    m_context.animation.SetAnimationSpeed(m_strAnimName, _GetAnimSpeed());

                m_fRelTotalPalyTime = 1.0f / m_fAnimSpeed * m_context.animation.GetAnimationLength(m_strAnimName);

                HeroSkillModel skillmodel = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
                bool btmp = skillmodel != null && skillmodel.LevelModel != null;
                if(btmp)
                {
                    System.Collections.Generic.IList<float> list = skillmodel.LevelModel.GetCommonAttackKeys();
                m_fKeyStart = list[0];
                    m_fKeyEnd = list[list.Count - 1];
                }
            }
        }

        /// <summary>
        /// First, within the wait window a controller state below UAS_HEROATTACK blocks the attack.
        /// Next, with no enemy and movement control off it returns true. Otherwise
        /// CharactorHelper.ActorCanAttack decides.
        /// </summary>
        protected bool _CheckCanAttack()
        {
            float fElapseTime = Time.time - m_fLastAttackTime;
            if (fElapseTime < m_fAttackWaitTime)
            {
                TCharactorFSMController<DynamicCharactor> controller = m_context.GetController<TCharactorFSMController<DynamicCharactor>>();
                if(controller != null && controller.CurrentState < (int)UnitActionStatus.UAS_HEROATTACK)
                {
                    return false;
                }
            }

            if(m_context.CurrentEnemy == null && m_context.MoveControl.Value == false)
            {
                return true;
            }

            return CharactorHelper.ActorCanAttack(m_context);
        }

        /// <summary>
        /// Probes "new_{anim}_1", "_2" and so on until a clip is missing, registering the key
        /// handler on each. Unregistering first avoids double registration on rebuilds. Example:
        /// clips new_atk_1 and new_atk_2 give two variants, and m_strAnimName becomes new_atk_1.
        /// </summary>
        protected void _InitAnimation(int SkillID)
        {
            HeroSkillModel skillModel = m_context.GetSkillModelBySkillID(SkillID);

            if (skillModel == null )
            {
                return;
            }

            if (m_strAnimName == skillModel.Model.SkillAnimation)
            {
                return;
            }

            m_strAnimName = skillModel.Model.SkillAnimation;
            m_bEnableMove = skillModel.Model.Moveable;

            m_listAnimations.Clear();
            int icount = 1;
            string strAnim = string.Format("new_{0}_{1}", m_strAnimName, icount);
            while (m_context.curanimation != null && m_context.curanimation.HasAnimation(strAnim))
            {
                m_listAnimations.Add(strAnim);
                if (m_context.curanimation != null)
                {
                    m_context.curanimation.UnregisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
                    m_context.curanimation.UnregisterKeyEvent(strAnim, _OnAnimKeyEvent);
                    m_context.curanimation.RegisterKeyEvent(strAnim, _OnAnimKeyEvent);
                }
               
                ++icount;
                strAnim = string.Format("new_{0}_{1}", m_strAnimName, icount);
            }
            
            if (m_listAnimations.Count > 0)
            {
                m_strAnimName = string.Format("new_{0}_1", m_strAnimName);
            }
            else if( m_context.curanimation != null )
            {
                m_strAnimName = string.Format("new_{0}", m_strAnimName);
                m_context.curanimation.UnregisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
                m_context.curanimation.RegisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
            }

            if (m_context.curanimation != null && m_context.curanimation.HasAnimation(m_strAnimName))
            {
                // Starts from the raw clip length, then replays the speed handler with the stored
                // attack speed to get the real swing length.
                m_fRelTotalPalyTime = (m_context.curanimation.GetAnimationLength(m_strAnimName));

                int iAttackSpeed = 100;
                m_context.DynamicData.GetValue((int)EnumAttribute.ATTACK_SPEED, out iAttackSpeed);
                _OnMasterAttackSpeedChanged(iAttackSpeed, 0);

            }
            
        }

        /// <summary>
        /// Dispatches key events by type and ignores them unless the state is running with a
        /// context and an animation.
        /// </summary>
        protected virtual void _OnAnimKeyEvent(AnimationKeyInfo keyInfo)
        {
            if (m_context == null || m_context.animation == null || !m_bRunning)
            {
                return;
            }
            
            if (keyInfo.KeyType == AnimationKeyDefine.KeyType.EKT_FRAGMENT)
            {
                HeroSkillModel skillModel = m_context.GetSkillModelBySkillID(m_iAttackSkillID);

                if (skillModel == null)
                {
                    return;
                }

                // Example: CanInterruptTime 0.3 and TotalReleaseTime 1.0 set the forced-interrupt
                // fraction to 0.3.
                forcelange = skillModel.CanInterruptTime / skillModel.TotalReleaseTime;

  
                //处理目标
                SkillParam skillParam = SkillParam.AutoCreate();

                if(m_OnTarget != null)
                {
                    skillParam.listTarget.Add(m_OnTarget);
                }

                // With no target, only the variant index advances; no hit is dealt and no wait
                // starts.
                if (skillParam.listTarget.Count <= 0)
                {
                    m_icurAnimIndex++;
                    return;
                }
                
               
                skillParam.raiser = m_context;
                skillParam.loc = m_context.transform.position;
                skillParam.Targetloc = m_context.transform.position;
                

                // KeyAction values above 2 are ignored, and 2 completes a second-stage hit through
                // CmplAfterUseSkill without the main-hit steps below.
                if (keyInfo.KeyAction > 2)
                {
                    return;
                }
                else if (keyInfo.KeyAction == 2) //二段伤害
                {
                    UseHeroSkillHelper.CmplAfterUseSkill(skillModel.ID, m_context);

                    return;
                }

                _CheckAttackData();
                
                m_KeyInvoke = true;
                
                // In PVP the main hero's hit is sent to the server as skill ID, target instance ID
                // as a short, and 1; every other case applies skill effects locally.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == m_context.InstanceID && UseHeroSkillHelper.IsServerHeroTestID(m_context.staticData.RoleID))//只在战斗过程中通知服务器普通攻击
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)CommandID.COMBATATTACK_C2S_REQ_USESKILL, new object[] { 
                        skillModel.ID, (short)(skillParam.listTarget[0] == null ? 0 : skillParam.listTarget[0].InstanceID), (byte)(1) }, m_context.TeamID, 1);
                }
                else
                {
                    if (skillModel.LevelModel != null && skillModel.Model != null)
                    {
                        UseHeroSkillHelper.SelectSkillTarget(m_context, skillModel.Model, skillParam);
                        UseHeroSkillHelper.PlaySkillEffect(m_context.transform, skillModel.Model, skillParam);
                        UseHeroSkillHelper.InvokeSkillEffect(skillModel.LevelModel, skillParam);
                    }
                    //目前只有近战对敌人直接造成伤害
                    if (m_context.staticData.DamageType == CharactorDataDefine.EATKDMGTYPE.CLOSEATTACK)
                    {
                        //这种方式只是一种意外事故的修正防卡死机制，不保证正常情况毫发无伤
                        DynamicCharactor Target = m_context.CurrentEnemy;
                        // Prefers the remembered target while it is alive, falling back to the
                        // current enemy.
                        if (m_OnTarget != null && m_OnTarget.Alive.Value)
                        {
                            Target = m_OnTarget;
                        }

                        if (Target != null && Target.staticData != null)
                        {
                            DamageInfo dInfo = TEventArgs<DamageInfo>.AutoCreate();
                            dInfo.iAttackID = m_context.InstanceID;
                            dInfo.iAttackTeamID = m_context.TeamID;
                            dInfo.eAttackerType = (int)m_context.staticData.RoleType;
                            dInfo.iDefencerID = Target.InstanceID;
                            dInfo.iDefencerTeamID = Target.TeamID;
                            dInfo.eDefencerType = (int)Target.staticData.RoleType;
                            // Hits from a skill other than the static attack skill are tagged with
                            // source type EDST_NONT.
                            if (skillModel.ID != m_context.staticData.AttackSkillID)
                            {
                                dInfo.eSourceType = EDamageSourceType.EDST_NONT;
                            }
                            dInfo.eSourceIDType = EDamageType.AD_DAMAGE;
                            TSingleton<CombatStrategy>.GetInstance().RequestDamage(dInfo);
                        }
                    }
                }

                // Raised on both the server and local paths; afterwards the variant index advances
                // and _OnCmpAttack starts the wait.
                UseSkillSuccessArgs ussArgs = TEventArgs<UseSkillSuccessArgs>.AutoCreate();
                if (skillModel != null)
                {
                    ussArgs.SkillID = skillModel.ID;
                    ussArgs.SkillIndex = skillModel.index;
                }
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, m_context, ussArgs);
                m_icurAnimIndex++;

                _OnCmpAttack(keyInfo);
            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.EKT_SOUND)
            {
                // Only step 0 plays audio; see m_iCurrentAttackSoundStep for the cycle.
                if (m_iCurrentAttackSoundStep == 0)
                {
                    m_context.PlayAudio(keyInfo.KeyAction);
                }
                ++m_iCurrentAttackSoundStep;
                if (m_iCurrentAttackSoundStep > m_siAttackSoundMaxStep)
                {
                    m_iCurrentAttackSoundStep = 0;
                }
            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.EKT_EFFECT)
            {
                FXParam param = TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = m_context.transform;
                param.audioSource = m_context.audio;

                if (null != m_context.animation)
                {
                    param.fAnimSpeed = m_context.animation.GetAnimationSpeed(keyInfo.AnimationName);
                }

                param.iScale = m_context.staticData.EffectScale;
                param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                param.onAttachToParent = m_context.GetAttachSfxHandler();
                param.teamId = m_context.TeamID;
                param.skinId = m_context.SkinID;
                param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == m_context.OwnerID;

                float retTime = 1f;

                // Effects are spawned only when VisibleMask is 0.
                if (m_context.VisibleMask == 0)
                {
                    FXActor actor = TSingleton<FXController>.GetInstance().PlayEffect(keyInfo.KeyAction, param, out retTime);
                    // A returned time of -1 marks a looping effect that must be removed later.
                    if (actor != null && retTime == -1f)
                    {
                        m_listLoopEffect.Add(actor);
                    }
                }

            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.EKT_LUA_EVENT)
            {
                // Lua-driven keys also start the attack wait, just like a fragment hit.
                _CmpSkillLuaEvent(keyInfo);
                _OnCmpAttack(keyInfo);
            }
        }


        protected virtual void _OnUpdateEnd()
        {
            m_fCurTime = 0;
            // Clearing the wait first keeps _CheckCanAttack's timing gate from blocking an
            // immediate next swing.
            m_fAttackWaitTime = 0f;

            m_OnTarget = null;
            if (m_context.CurrentEnemy != null && _CheckCanAttack())
            {
                _ResetLoopEffect();

                m_context.RotateToPosistion(m_context.CurrentEnemy.transform.position);
                m_strLastAnimName = m_strAnimName;

                _SelectAnimation();

                m_KeyInvoke = false;
                if (m_strAnimName != string.Empty && m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName))
                {
                    m_context.animation.SetAnimationSpeed(m_strAnimName, _GetAnimSpeed());
                    m_context.animation.Play(m_strAnimName, true);
                    m_AniState = m_context.animation.GetAnimationState(m_strAnimName);
                    // The target is recaptured only when the clip plays; otherwise it stays null
                    // and the next fragment key lands no hit.
                    m_OnTarget = m_context.CurrentEnemy;
                }
            }
            else
            {
                ChangeActionArgs changeTargetArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
                if (m_context.CurrentEnemy != null)
                    changeTargetArgs.actionStatus = (int)ActionState.WAITTING;
                else
                    changeTargetArgs.actionStatus = (int)ActionState.WAITTING;

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, null, null);
                // The change-action request is raised only in PVE or for the main hero; the camera
                // event is always raised.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE || m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, changeTargetArgs);
            }
        }

        protected void _OnAttackSkillIDChanged(int iCur, int iLast)
        {
            // Same ID: nothing to rebind. Otherwise the level listener moves to the new skill, the
            // variant index resets and the animations are rebuilt.
            if (iCur == m_iAttackSkillID)
            {
                return;
            }
            HeroSkillModel pOld = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
            if (pOld != null)
            {
                pOld.level.RemoveListener(_SkillLevelChanged);
            }
            m_iAttackSkillID = iCur;
            HeroSkillModel pNew = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
            if (pNew != null)
            {
                pNew.level.AddListener(_SkillLevelChanged);
            }
            m_icurAnimIndex = 0;
            _InitAnimation(m_iAttackSkillID);
        }

        protected void _CheckAttackData()
        {
            // Runs only with the data-safe flag on, and only for the main hero.
            if (m_DataSafe == false)
            {
                return;
            }

            if(m_context == null)
            {
                return;
            }
            if(null == m_context.transform)
            {
                return;
            }

            if (m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                // If a freshly encrypted speed no longer matches the stored text, the hero is
                // moved far out of the scene and an outline notice is sent to the server.
                if(m_CheckSpeed != string.Empty && !TSingleton<LevelInfoManager>.GetInstance().EncryptSpeed(m_fAnimSpeed.ToString()).Equals(m_CheckSpeed) )
                {
                    m_context.transform.position = new Vector3(-1000f, -1000f, -1000f);
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)CommandID.COMBATATTACK_C2S_NOTIFY_PLAYER_OUTLINE, new object[] { 0, (byte)(4) }, 0, 0);
                 }
                
                // The attack range is also passed to ChectDataKiller under the "attackdis" key.
                TSingleton<LevelInfoManager>.GetInstance().ChectDataKiller("attackdis", m_context.staticData.AttackRange.ToString(), m_context.InstanceID);
            }
        }

        protected void _SkillLevelChanged(int iCur, int iLast)
        {
            // A level change can swap the skill animation, so the variant list is rebuilt.
            _InitAnimation(m_iAttackSkillID);
        }

        protected void _ResetLoopEffect()
        {
            // Each tracked loop effect is removed through FXController before the list is cleared.
            for (int i = 0; i < m_listLoopEffect.Count; ++i)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_listLoopEffect[i]);
            }
            m_listLoopEffect.Clear();
        }

        private void _CmpSkillLuaEvent(AnimationKeyInfo keyInfo)
        {
            if (m_luaState == null)
            {
                return;
            }

            HeroSkillModel skillModel = m_context.GetSkillModelBySkillID(m_iAttackSkillID);

            if (skillModel == null)
            {
                return;
            }

            try
            {
                // Pushes the global callback and its arguments, then reads a string from stack
                // index 1.
                m_luaState.GetGlobal(LUA_CALLBACK_FUN);
                m_luaState.PushInteger(m_iAttackSkillID);
                m_luaState.PushInteger(skillModel.level.Value);
                m_luaState.PushString(keyInfo.AnimationName);
                m_luaState.PushNumber(keyInfo.KeyPercent);
                string luaPple = m_luaState.ToString(1);
                if (luaPple != null)
                {
                    if (luaPple != string.Empty)
                    {
                        // The string holds '|'-separated effect IDs. Example: "101|102" invokes
                        // two effects on the current enemy. A non-numeric entry makes int.Parse
                        // throw, which the catch below logs.
                        string[] seffectIDArr = luaPple.Split('|');

                        SkillParam skillParam = SkillParam.AutoCreate();
                        skillParam.listTarget.Add(m_context.CurrentEnemy);
                        skillParam.raiser = m_context;
                        skillParam.loc = m_context.transform.position;
                        skillParam.Targetloc = m_context.transform.position;

                        for (int i = 0; i < seffectIDArr.Length; ++i)
                        {
                            int effectId = int.Parse(seffectIDArr[i]);

                            UseHeroSkillHelper.SelectSkillTarget(m_context, skillModel.Model, skillParam);
                            TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(effectId, skillParam);
                        }
                    }
                }

                // Pops one stack entry; this is skipped when an exception jumps to the catch.
                m_luaState.Pop(1);


            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("回调动作 {0} lua 失败 {1}", keyInfo.AnimationName, e));
            }
        }

        private float _GetAnimSpeed()
        {
            // Always 1, so clips keep their normal rate and attack speed affects only
            // m_fRelTotalPalyTime and the wait.
            return 1f;
        }

        private void _OnCmpAttack(AnimationKeyInfo keyinfo)
        {
            // The wait covers the remainder of the swing after the key. Example: KeyPercent 0.4 at
            // speed 1000 gives 0.6 s, and at speed 2000 gives 0.3 s.
            m_fLastAttackTime = Time.time;
            m_fAttackWaitTime = 1000f * (1- keyinfo.KeyPercent ) / m_fCurAtkSpeed;
        }

        /// <summary>
        /// 设置普通攻击CD
        /// </summary>
        private void SetAttackCD()
        {
            // Clearing the wait lets the next _CheckCanAttack skip its timing gate; when it is
            // already zero, only a log line is written.
            if (m_fAttackWaitTime != 0)
            {
                m_fAttackWaitTime = 0f;
            }
            else
            {
                Debug.Log("too early Use Skill CoolDwon NormalAttack --- heroAttackNewState");
            }
        }
    }

    /// <summary>
    /// Empty subclass; all pooling behavior comes from TPoolClass&lt;HeroAttackState&gt;.
    /// </summary>
    public class HeroAttackStatePool : TPoolClass<HeroAttackState>
    {
    }
}
