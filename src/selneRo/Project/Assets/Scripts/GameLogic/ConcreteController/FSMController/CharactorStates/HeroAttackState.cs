/*
 * Drives a hero's normal attack as a state of a character FSM. OnEnter locks and faces the current
 * enemy, and sets a play speed derived from the master attack-speed value. Update counts time
 * against the real play time; at the end, _OnUpdateEnd either chains another attack or raises an
 * action-change request. Animation key events, registered per clip in _InitAnimation, do the real
 * work: magic keys apply skill effects or damage and start the attack wait, sound keys play audio
 * on a throttled step, FX keys spawn effects, and Lua keys call a script. Listeners added in
 * OnSetContextCallback keep the skill ID, skill level and attack speed in sync, and
 * OnRemoveContextCallback must remove them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Animation;
using xGameData.Charactor;
using xGameEngine.FX;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.Helper;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates {
    public class HeroAttackState : CharactorIdleState {
        /// <summary>
        /// Name of the Lua global function pushed first by _CmpSkillLuaEvent before its arguments.
        /// </summary>
        protected static string LUA_CALLBACK_FUN = "AnimationCallback";

        //=========================================
        // 动画阶段速度
        protected float m_fAnimSpeed      = 1.0f;
        /// <summary>
        /// Encrypted text of m_fAnimSpeed, set only when the context is the main hero's master;
        /// while it is non-empty, _CheckAttackData compares a fresh encryption of the speed against
        /// it.
        /// </summary>
        protected string m_CheckSpeed     = string.Empty;
        //=========================================
        // 当前使用的的技能
        protected int m_iAttackSkillID;
        /// <summary>
        /// Copy of m_iAttackSkillID taken on enter and again on every chained attack in
        /// _OnUpdateEnd.
        /// </summary>
        protected int m_iCurAttackSkillID;
        //=========================================
        // 当前使用的动画
        protected int m_icurAnimIndex;
        /// <summary>
        /// Update sets this to false while the clip's normalized time is inside [m_fKeyStart,
        /// m_fKeyEnd), and to true otherwise.
        /// </summary>
        protected bool m_bCanInterrupt                          = true;
        /// <summary>
        /// Numbered clip variants "&lt;anim&gt;_1", "&lt;anim&gt;_2", and so on, collected by
        /// _InitAnimation; it stays empty when the skill animation has no numbered variants.
        /// </summary>
        protected List<string> m_listAnimations                 = new List<string>();
        //=========================================
        protected float m_fCurTime;
        /// <summary>
        /// Seconds the current clip lasts at the current speed; once m_fCurTime reaches it, Update
        /// ends the cycle.
        /// </summary>
        protected float m_fRelTotalPalyTime;
        
        //=========================================
        // 判定动画是否可被打断
        protected float m_fKeyStart     = 1.0f;
        /// <summary>
        /// With both bounds at 1.0 the window is empty, because normalized time can't be both at
        /// least 1 and below 1; the window stays closed until the skill's common attack keys are
        /// loaded.
        /// </summary>
        protected float m_fKeyEnd       = 1.0f;
        //=========================================
        // loop类型的特效在状态结束时删除
        protected List<FXActor> m_listLoopEffect                = new List<FXActor>();
        //=========================================
        // 是否允许自动移动
        protected bool m_bEnableMove                            = false;
        //=========================================
        // 释放技能的lua脚本
        protected xGameLuaMgr m_luaState;

        /// <summary>
        /// Static, so it is shared by every instance and loaded once in the constructor.
        /// </summary>
        static private int m_siAttackSoundMaxStep               = 1;

        /// <summary>
        /// Counts sound keys. Audio plays only at step 0, and the step wraps to 0 after it exceeds
        /// the max; with a max of 1 the steps run 0 (play), 1, 0 (play), so every other sound key
        /// is heard.
        /// </summary>
        private int m_iCurrentAttackSoundStep;

        /// <summary>
        /// Seconds between enters after which OnEnter resets the sound step, so a fresh fight
        /// starts with audible sound.
        /// </summary>
        static private float m_sfAttackSoundElapseTime          = 120.0f;
        /// <summary>
        /// Also read by CanForceInterrupt; in PVE, _OnCmpAttack zeroes it after each hit.
        /// </summary>
        private float m_fLastEnterTime                          = 0.0f;

        private List<DynamicCharactor> m_listTmp                = new List<DynamicCharactor>();

        /// <summary>
        /// Time of the last attack key; together with m_fAttackWaitTime it gives the window in
        /// which _CheckCanAttack may refuse a new attack.
        /// </summary>
        private float m_fLastAttackTime     = 0.0f;
        private float m_fAttackWaitTime     = 1.0f;


        /// <summary>
        /// Last master attack speed seen; _OnCmpAttack divides by it, so the default of 1000 gives
        /// a wait in seconds equal to the unplayed fraction of the clip.
        /// </summary>
        private float m_fCurAtkSpeed            = 1000.0f;

        /// <summary>
        /// Guards the one-time static setup in the constructor.
        /// </summary>
        static private bool m_sbInit            = false;

        /// <summary>
        /// Enemy locked at the start of each attack, so the hit goes to it even if CurrentEnemy
        /// changes mid-swing.
        /// </summary>
        private DynamicCharactor m_OnTarget;

        // 用于防御修改数据
        static private bool m_DataSafe = false;

        /// <summary>
        /// Only the first instance reads the combat global params. A missing sound max falls back
        /// to 1, a missing reset time keeps 120 seconds, and the data check turns on only when its
        /// param equals 1.
        /// </summary>
        public HeroAttackState() {
            if (!m_sbInit ) {
                if (!TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_HERO_ATTACK_SOUND_MAX_TIMES, out m_siAttackSoundMaxStep)) {
                    m_siAttackSoundMaxStep  = 1;
                }

                int iResetTime = 2;
                if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_HERO_ATTACK_SOUND_RESET_TIME, out iResetTime)) {
                    m_sfAttackSoundElapseTime = iResetTime;
                }

                int iSafe = 0;
                if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_CLIENT_DATASAFE, out iSafe)) {
                    m_DataSafe = iSafe == 1;
                }

                m_sbInit = true;
            }
        }

        /// <summary>
        /// Allows a forced interrupt once half the play time, but at least 0.4 s, has passed since
        /// the last enter. A 1.2 s clip gives 0.6 s, and a 0.5 s clip gives 0.4 s. In PVE the
        /// zeroed enter time makes this true right after a hit.
        /// </summary>
        public override bool CanForceInterrupt(int iTargetIndex) {
            float fTime = Mathf.Max(m_fRelTotalPalyTime * 0.5f, 0.4f);

            if (Time.time - m_fLastEnterTime > fTime) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The state can be entered only with a context and when _CheckCanAttack agrees.
        /// </summary>
        public override bool TryChange() {
            if (m_context == null) {
                return false;
            }

            return _CheckCanAttack();
        }

        /// <summary>
        /// Passes false to the base so that only this class decides pooling. Loop effects are
        /// removed before their list is cleared, and every field returns to its initializer value
        /// so that a recycled instance starts fresh.
        /// </summary>
        public override void Dispose(bool bShouldRecycle) {
            base.Dispose(false);

            _ResetLoopEffect();

            m_fAnimSpeed                = 1.0f;
            m_iAttackSkillID            = 0;

            m_bCanInterrupt             = true;
            m_listAnimations.Clear();
            m_icurAnimIndex             = 0;

            m_fKeyStart = 1.0f;
            m_fKeyEnd = 1.0f;

            m_fCurTime                  = 0.0f;
            m_fRelTotalPalyTime         = 0.0f;

            m_listLoopEffect.Clear();

            m_bEnableMove               = false;

            m_luaState                  = null;

            m_listTmp.Clear();

            m_iCurrentAttackSoundStep   = 0;
            m_fLastEnterTime            = 0;
            m_fLastAttackTime           = 0.0f;
            m_fAttackWaitTime           = 1.0f;

            m_fCurAtkSpeed = 1000.0f;

            m_OnTarget = null;
            
            m_CheckSpeed             = string.Empty;
            // 回收数据

            if (bShouldRecycle) {
                TPoolClass<HeroAttackState>.Recycle(this);
            }
        }

        /// <summary>
        /// Both branches return true, so every index is accepted.
        /// </summary>
        public override bool CanInterrupt(int iIndex) {
            if (iIndex > 0 && iIndex > (int)EActorStatus.EACT_ATTACK_D) {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Needs a context and a current enemy before the base enter runs; the enemy is then locked
        /// as m_OnTarget.
        /// </summary>
        public override bool OnEnter() {
            if (m_context == null) {
                return false;
            }

            if (m_context.CurrentEnemy == null) {
                return false;
            }

            if (!base.OnEnter()) {
                DevDebug.LogError("HeroAttackState : OnEnter(): base.OnEnter() fail.");
                return false;
            }

            m_OnTarget = m_context.CurrentEnemy;


            float fTime = Time.time;
            // A gap longer than m_sfAttackSoundElapseTime since the last enter restarts the sound
            // step, so the next sound key plays.
            if (fTime - m_fLastEnterTime > m_sfAttackSoundElapseTime) {
                m_iCurrentAttackSoundStep = 0;
            }
            m_fLastEnterTime = fTime;

            if (m_strAnimName != string.Empty && m_context.animation != null) {
                // Starts the clip at the _GetKeypro speed, which is slower before the hit when the
                // trigger-change setting is on.
                m_context.animation.SetAnimationSpeed(m_strAnimName, _GetKeypro());
            }

            m_context.RotateToPosistion(m_context.CurrentEnemy.transform.position);

            m_fCurTime                  = 0.0f;
            m_bCanInterrupt             = false;

            m_iCurAttackSkillID = m_iAttackSkillID;

            return true;
        }

        public override bool OnExit() {
            if (!base.OnExit()) {
                DevDebug.LogError("HeroAttackState : OnExit(): !base.OnExit() .");
                return false;
            }

            _ResetLoopEffect();
            return true;
        }

        /// <summary>
        /// Returns the next status; EACT_UNKNOWN means stay in this state.
        /// </summary>
        public override int Update(float fElapseTime) {
            // 检测是否能打断
            m_fCurTime += fElapseTime;

            // 切换回Idle
            if (m_fCurTime >= m_fRelTotalPalyTime) {
                // _OnUpdateEnd resets timing and then either restarts the attack clip or raises an
                // action-change request; either way this call reports EACT_IDLE.
                _OnUpdateEnd();
                return (int)EActorStatus.EACT_IDLE;
            }

            if (m_context.animation != null && m_AniState != null && m_AniState.enabled) {
                // normalizedTime is the fraction of the clip played; it is tested against the key
                // window loaded from the skill.
                float fCurAnimNormalizedTime = m_AniState.normalizedTime;
                if (fCurAnimNormalizedTime >= m_fKeyStart  && fCurAnimNormalizedTime < m_fKeyEnd) {
                    m_bCanInterrupt = false;
                } else {
                    m_bCanInterrupt = true;
                }
            }

            return (int)EActorStatus.EACT_UNKNOWN;
        }

        /// <summary>
        /// Chooses the attack skill ID from ExtraData key 0 when ExtraData exists, and listens for
        /// changes there; otherwise it takes the static AttackSkillID. In both cases it listens for
        /// skill level changes, which reload the animation, and it also subscribes to master attack
        /// speed and the normal-attack CD flag.
        /// </summary>
        protected override void OnSetContextCallback(DynamicCharactor context) {
            base.OnSetContextCallback(context);

            if (context != null) {
                if (context.AIType == CharactorDataDefine.EACTORAITYPE.EAIT_AUTO) {
                    context.AddTargetChangeListener(_OnTargetChanged);
                }
                if(context.ExtraData!=null)
                {
                    int iKey = 0;
                    // If key 0 can't be read, neither the level listener nor the ExtraData
                    // listener is added on this path.
                    if (context.ExtraData.GetValue(iKey,out m_iAttackSkillID))
                    {
                        HeroSkillModel model = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
                        if (model != null)
                        {
                            model.level.AddListener(_SkillLevelChanged);
                        }
                        context.ExtraData.AddDataChangeListener(iKey,_OnAttackSkillIDChanged);
                    }

                }else{
                    m_iAttackSkillID    = m_context.staticData.AttackSkillID;
                    HeroSkillModel model= m_context.GetSkillModelBySkillID(m_iAttackSkillID);
                    if (model != null) {
                        model.level.AddListener(_SkillLevelChanged);
                    }
                }

                context.DynamicData.AddDataChangeListener((int)EActorNum.EAN_MASTER_ATTACK_SPEED, _OnMasterAttackSpeedChanged);

                context.NormalAttackCD.AddListener(NormalAttackCDChanage);
            }
        }

        // model替换后
        protected void OnMdlChanged(GameObject newObj) {
            // Rebuilds the clip list and key-event registration for the new model.
            _InitAnimation(m_iAttackSkillID);
        }

        /// <summary>
        /// Removes every listener that OnSetContextCallback added. It looks up the level model with
        /// the current m_iAttackSkillID, which _OnAttackSkillIDChanged keeps matched to the
        /// subscribed model.
        /// </summary>
        protected override void OnRemoveContextCallback(DynamicCharactor context) {
            context.NormalAttackCD.RemoveListener(NormalAttackCDChanage);
            context.DynamicData.RemoveDataChangeListener((int)EActorNum.EAN_MASTER_ATTACK_SPEED, _OnMasterAttackSpeedChanged);

            if (context.ExtraData!=null)
            {
                int iKey    = 0;
                context.ExtraData.RemoveDataChangeListener(iKey,_OnAttackSkillIDChanged);
            }
            HeroSkillModel model = context.GetSkillModelBySkillID(m_iAttackSkillID);
            if (model != null) {
                model.level.RemoveListener(_SkillLevelChanged);
            }

            if (context.animation != null) {
                // Clears all animation callbacks, including the key events registered by
                // _InitAnimation.
                context.animation.ClearAllCallbacks();
                m_listAnimations.Clear();
            }

            base.OnRemoveContextCallback(context);
        }

        private void _OnTargetChanged(DynamicCharactor cur, DynamicCharactor last) {
            if (cur != null) {
            }
        }

        #region 技能相关
        /// <summary>
        /// For 3D ranged attackers, the attack range is split into equal bands, one per variant,
        /// and the band holding the enemy's distance picks the clip. With range 9 and 3 clips, each
        /// band is 3, so distance 7 gives index 2, and distance 12 gives 4, clamped to 2. Other
        /// attackers cycle through the variants by m_icurAnimIndex, which wraps to 0.
        /// </summary>
        protected override void _SelectAnimation() {
            if (m_context.staticData.DamageType == CharactorDataDefine.EATKDMGTYPE.EAKT_3D_RANGE) {
                if (CharactorHelper.IsValid(m_context) && CharactorHelper.IsValid(m_context.CurrentEnemy) && m_listAnimations.Count > 0) {
                    float fDis = xGameObjectUtility.DistanceWithBound(m_context.transform.position, m_context.colliderRaidus, m_context.CurrentEnemy.transform.position, m_context.CurrentEnemy.colliderRaidus);

                    float fPerDisRange = m_context.GetCharactorAttackRange(TSingleton<GameConfigMgr>.GetInstance().ClientAttributeModifyRate) / m_listAnimations.Count;
                    int iIndex = (int)(fDis / fPerDisRange);
                    iIndex = Mathf.Max(Mathf.Min(iIndex, m_listAnimations.Count - 1),0);
                    m_strAnimName = m_listAnimations[iIndex];
                }
            } else {
                if (m_listAnimations.Count > 0) {
                    if (m_icurAnimIndex >= m_listAnimations.Count) {
                        m_icurAnimIndex = 0;
                    }

                    m_strAnimName = m_listAnimations[m_icurAnimIndex];
                }
            }
        }
        #endregion

        /// <summary>
        /// When the CD flag turns true, it is reset to false at once and the attack wait is
        /// cleared.
        /// </summary>
        private void NormalAttackCDChanage(bool cur, bool last)
        {
            if(cur)
            {
                m_context.NormalAttackCD.Value = false;
                SetAttackCD();
            }
        }

        /// <summary>
        /// The speed is chosen so that a cycle lasts 1000/curSpeed seconds whatever the clip
        /// length. With curSpeed 800 and a 1.5 s clip, the speed is 1.2 and the play time is 1.25
        /// s.
        /// </summary>
        protected void _OnMasterAttackSpeedChanged(int curSpeed, int lastSpeed) {
            if (m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName)) {
                m_fAnimSpeed = curSpeed*m_context.animation.GetAnimationLength(m_strAnimName) / 1000;

                m_fCurAtkSpeed = curSpeed;

                if (m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID()) {
                    m_CheckSpeed = TSingleton<LevelInfoManager>.GetInstance().EncryptSpeed(m_fAnimSpeed.ToString());
                }

                if (m_strAnimName != string.Empty && m_context.animation != null) {
                    m_context.animation.SetAnimationSpeed(m_strAnimName, m_fAnimSpeed);
                }

                // 动态更新技能施放时间
                m_fRelTotalPalyTime = (1.0f / m_fAnimSpeed) * m_context.animation.GetAnimationLength(m_strAnimName);

                HeroSkillModel skillData   = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
                bool bRet             = skillData != null && skillData.LevelModel != null;

                if (bRet ) {
                    // The first and last common attack keys bound the window in which Update marks
                    // the attack as not interruptible.
                    IList<float> listKeys = skillData.LevelModel.GetCommonAttackKeys();

                    m_fKeyStart = listKeys[0];
                    m_fKeyEnd   = listKeys[listKeys.Count - 1];
                }
            }
        }

        /// <summary>
        /// Inside the wait after a hit, the attack is refused only while the controller's state is
        /// below EACT_MOVE; otherwise the check falls through to ActorCanAttack.
        /// </summary>
        protected bool _CheckCanAttack() {
            float fTimer = Time.time - m_fLastAttackTime;

            // 平A CD时间未到，不允许再次发起平A
            if (fTimer < m_fAttackWaitTime) {
                TCharactorFSMController<DynamicCharactor> controller = m_context.GetController<TCharactorFSMController<DynamicCharactor>>();
                if (controller != null && controller.CurrentState < (int)EActorStatus.EACT_MOVE) {
                    return false;
                }
            }

            // MAX（角色施法动画时长，最低切换帧率） + 技能自身CD
            return CharactorHelper.ActorCanAttack(m_context);
        }

        /// <summary>
        /// Collects the numbered variants of the skill animation and registers _OnAnimKeyEvent on
        /// each one, or on the base clip when there are none. It returns early when m_strAnimName
        /// already equals the base name; with variants, m_strAnimName ends as "&lt;name&gt;_1", so
        /// later calls rebuild.
        /// </summary>
        protected void _InitAnimation(int SkillID) {
            HeroSkillModel curSkill = m_context.GetSkillModelBySkillID(SkillID);
            if (curSkill == null) {
                return;
            }

            if (m_strAnimName == curSkill.Model.SkillAnimation) {
                return;
            }

            m_strAnimName = curSkill.Model.SkillAnimation;
            m_bEnableMove = curSkill.Model.Moveable;

            m_listAnimations.Clear();

            int iAnimIndex              = 1;
            string strAnimSetName       = string.Format("{0}_{1}", m_strAnimName, iAnimIndex);

            while (m_context.curanimation != null && m_context.curanimation.HasAnimation(strAnimSetName)) {
                m_listAnimations.Add(strAnimSetName);

                if (m_context.curanimation != null) {
                    // Unregistering before registering keeps a repeated init from adding the
                    // handler twice to one clip; the base clip's handler is also dropped when
                    // variants exist.
                    m_context.curanimation.UnregisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
                    m_context.curanimation.UnregisterKeyEvent(strAnimSetName, _OnAnimKeyEvent);
                    m_context.curanimation.RegisterKeyEvent(strAnimSetName, _OnAnimKeyEvent);
                }
                iAnimIndex++;
                strAnimSetName = string.Format("{0}_{1}", m_strAnimName, iAnimIndex);
            }

            if (m_listAnimations.Count > 0) {
                m_strAnimName = string.Format("{0}_1", m_strAnimName);
            } else {
                if (m_context.curanimation != null) {
                    m_context.curanimation.UnregisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
                    m_context.curanimation.RegisterKeyEvent(m_strAnimName, _OnAnimKeyEvent);
                }
            }

            // Sets the play time to the clip length at speed 1, then recomputes speed, play time
            // and key window from the stored master attack speed.
            if (m_context.curanimation != null && m_context.curanimation.HasAnimation(m_strAnimName)) {
                // 动态更新技能施放时间
                m_fRelTotalPalyTime     = m_context.curanimation.GetAnimationLength(m_strAnimName);

                int iSpeed = 100;
                m_context.DynamicData.GetValue((int)EActorNum.EAN_MASTER_ATTACK_SPEED, out iSpeed);
                _OnMasterAttackSpeedChanged(iSpeed, 0);
            }
        }

        /// <summary>
        /// Dispatches the clip's key events, and ignores them while the state isn't running or the
        /// context has no animation.
        /// </summary>
        protected virtual void _OnAnimKeyEvent(AnimationKeyInfo keyInfo) {
            if (m_context == null || m_context.animation == null) {
                return;
            }
            if (!m_bRunning) {
                return;
            }

            if (keyInfo.KeyType == AnimationKeyDefine.KeyType.KT_MAGIC) {
                // 东西如果没有的情况下，不出
                HeroSkillModel curSkill = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
                if (curSkill == null) {
                    return;
                }

                // 技能参数
                SkillParam skillParam = SkillParam.AutoCreate();

                // Targets the enemy locked at the start of the attack, falling back to the current
                // enemy.
                if (m_OnTarget != null) {
                    skillParam.listTarget.Add(m_OnTarget);
                } else {
                    skillParam.listTarget.Add(m_context.CurrentEnemy);
                }
                if (skillParam.listTarget.Count <= 0) {
                    return;
                }

                skillParam.raiser       = m_context;
                skillParam.loc          = m_context.transform.position;
                skillParam.Targetloc    = m_context.transform.position;
           
                // A KeyAction above EHSL_ATTACK aborts with no event, one equal to it finishes the
                // skill, and a lower value performs the hit.
                if (keyInfo.KeyAction > (int)LevelUtility.EHeroSkillLogicType.EHSL_ATTACK) {
                    return;
                }

                if (keyInfo.KeyAction == (int)LevelUtility.EHeroSkillLogicType.EHSL_ATTACK ) {// 技能完成阶段
                    UseHeroSkillHelper.CmplAfterUseSkill(curSkill.ID, m_context);
                    return;
                } else {
                    // PVP中自动战斗
                    // 在客户端选择目标
                    _CheckAttackData();

                    // In PVP, the main hero with a server test role sends the skill and target to
                    // the server and runs no local effects; the target ID is 0 when the target is
                    // null.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP
                        && TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == m_context.InstanceID
                        && UseHeroSkillHelper.IsServerHeroTestID(m_context.staticData.RoleID)) {

                        TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(115, new object[] {
                            curSkill.ID,
                            (short)(skillParam.listTarget[0]==null?0:skillParam.listTarget[0].InstanceID),
                            (byte)(1)
                            }, m_context.TeamID, 1);

                    } else {
                        UseHeroSkillHelper.SelectSkillTarget(m_context, curSkill.Model, skillParam);

                        // 播放施法特效
                        UseHeroSkillHelper.PlaySkillEffect(m_context.transform, curSkill.Model, skillParam);

                        UseHeroSkillHelper.InvokeSkillEffect(curSkill.LevelModel, skillParam);

                        // 普通攻击 外层调用伤害统一接口
                        if (m_context.staticData.DamageType == CharactorDataDefine.EATKDMGTYPE.EAKT_NEAR) {

                            // Melee damage goes to the locked target while it is alive, otherwise
                            // to the current enemy.
                            DynamicCharactor target = m_context.CurrentEnemy;
                            if (m_OnTarget != null && m_OnTarget.Alive.Value) {
                                target = m_OnTarget;
                            }
                            
                            if (target != null && target.staticData != null) {
                                DamageInfo damage = TEventArgs<DamageInfo>.AutoCreate();
                                damage.iAttackID    = m_context.InstanceID;
                                damage.iAttackTeamID= m_context.TeamID;
                                damage.eAttackerType= (int)m_context.staticData.RoleType;
                                damage.iDefencerID  = target.InstanceID;
                                damage.iDefencerTeamID = target.TeamID;
                                damage.eDefencerType= (int)target.staticData.RoleType;
                                // The source type changes only when the skill in use isn't the
                                // character's static attack skill.
                                if (curSkill.ID != m_context.staticData.AttackSkillID) {
                                    damage.eSourceType = EDamageSourceType.EDST_NONT;
                                }
                                damage.eSourceIDType= EDamageType.AD_DAMAGE;
                                TSingleton<CombatStrategy>.GetInstance().RequestDamage(damage);
                            }
                        }
                    }
                }

                if (m_strAnimName != string.Empty  && m_context.animation != null) {
                    // After the hit, the speed switches to _GetKeyend so that the rest of the clip
                    // fits the remaining play time.
                    m_context.animation.SetAnimationSpeed(m_strAnimName, _GetKeyend());
                }

                // 发送使用技能完成事件
                var skillSucceed        = TEventArgs<UseSkillSuccessArgs>.AutoCreate();
                if (curSkill != null) {
                    skillSucceed.SkillID    = curSkill.ID;
                    skillSucceed.SkillIndex = curSkill.index;
                }
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, m_context, skillSucceed);

                // Advances the clip cycle used by _SelectAnimation for non-ranged attackers.
                ++m_icurAnimIndex;

                // Starts the wait in which _CheckCanAttack may refuse a new attack.
                _OnCmpAttack(keyInfo);

            } else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.KT_SOUND) {
                if (m_iCurrentAttackSoundStep == 0) {
                    m_context.PlayAudio(keyInfo.KeyAction);
                }
               

                ++m_iCurrentAttackSoundStep;
                

                if (m_iCurrentAttackSoundStep > m_siAttackSoundMaxStep) {
                    m_iCurrentAttackSoundStep = 0;
                }
                

            } else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.KT_FX3D) {
                // The effect inherits the playing clip's speed, scale, team and skin, and is
                // flagged as the player's own when the owner is the main hero's master.
                FXParam param = TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = m_context.transform;
                param.audioSource = m_context.audio;
                if (null != m_context.animation) {
                    param.fAnimSpeed = m_context.animation.GetAnimationSpeed(keyInfo.AnimationName);
                }
                param.iScale = m_context.staticData.EffectScale;
                param.TargetType = (int)m_context.staticData.RoleType;
                param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;

                param.onAttachToParent = m_context.GetAttachSfxHandler();
                param.teamId = m_context.TeamID;
                param.skinId = m_context.SkinID;
                // 是否自己的英雄
                param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == m_context.OwnerID;

                float fTimeLast = 1.0f;
                // Effects spawn only when VisibleMask is 0. A returned duration of -1 marks a
                // looping effect, which is kept so _ResetLoopEffect can remove it.
                if (m_context.VisibleMask == 0) {
                    FXActor actor = TSingleton<FXController>.GetInstance().PlayEffect(keyInfo.KeyAction, param, out fTimeLast);
                    if (actor != null && fTimeLast == -1.0f) {
                        m_listLoopEffect.Add(actor);
                    }
                }
            } else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.KT_LUA) {
                // Lua keys also start the attack wait, just like magic keys.
                _CmpSkillLuaEvent(keyInfo);
                _OnCmpAttack(keyInfo);
            }
        }

        /// <summary>
        /// Zeroing the wait means _CheckCanAttack won't refuse a chained attack because of the
        /// previous hit.
        /// </summary>
        protected virtual void _OnUpdateEnd() {
            m_fCurTime              = 0.0f;
            m_fAttackWaitTime       = 0.0f;
            m_bCanInterrupt         = true;
            m_OnTarget              = null;

            if (m_context.CurrentEnemy != null && _CheckCanAttack()) {
                _ResetLoopEffect();
                m_context.RotateToPosistion(m_context.CurrentEnemy.transform.position);

                // Keeps the finished clip's name before _SelectAnimation picks the next variant.
                m_strLastAnimName           = m_strAnimName;
                _SelectAnimation();
                m_iCurAttackSkillID         = m_iAttackSkillID;

                if (m_strAnimName != string.Empty && m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName)) {
                    m_context.animation.SetAnimationSpeed(m_strAnimName, _GetKeypro());
                    m_context.animation.CrossFade(m_strAnimName);
                    // Caches the clip state for Update's key-window test and locks the target for
                    // the new swing.
                    m_AniState = m_context.animation.GetAnimationState(m_strAnimName);
                    m_OnTarget = m_context.CurrentEnemy;
                }
            } else {
                // 希望锁定当前循环再切换Action
                var actionLock  = TEventArgs<ChangeActionArgs>.AutoCreate();
                if (m_context.CurrentEnemy != null) {
                    actionLock.actionStatus = (int)EActorStatus.EACT_UNKNOWN;
                } else {
                    actionLock.actionStatus = (int)EActorStatus.EACT_UNKNOWN;
                }

                // 切换镜头
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, null, null); 

                // The action-change request is raised only in PVE or for the main hero.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE || m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()) {
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, actionLock);
                }
            }

            
        }

        #region 数据侦听
        /// <summary>
        /// Moves the level listener from the old skill to the new one, restarts the clip cycle at 0
        /// and rebuilds the clips.
        /// </summary>
        protected void _OnAttackSkillIDChanged(int iCur, int iLast) {
            if (iCur == m_iAttackSkillID) {
                return;
            }
            HeroSkillModel model = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
            if (model != null) {
                model.level.RemoveListener(_SkillLevelChanged);
            }

            m_iAttackSkillID         = iCur;
            model = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
            if (model != null) {
                model.level.AddListener(_SkillLevelChanged);
            }

            m_icurAnimIndex         = 0;
            _InitAnimation(m_iAttackSkillID);
        }
        #endregion


        /// <summary>
        /// Runs only when the data-safe param is on, and only for the main hero. A speed whose
        /// fresh encryption differs from m_CheckSpeed moves the hero to (-1000, -1000, -1000) and
        /// sends protocol 35; the attack range is then reported to ChectDataKiller.
        /// </summary>
        protected void _CheckAttackData() {
            if (!m_DataSafe) {
                return;
            }

            if (m_context == null || null == m_context.transform) {
                return;
            }

            if (m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()) {

                if (m_CheckSpeed != string.Empty && !TSingleton<LevelInfoManager>.GetInstance().EncryptSpeed(m_fAnimSpeed.ToString()).Equals(m_CheckSpeed)) {
                    m_context.transform.position = new Vector3(-1000, -1000, -1000);
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(35, new object[] { 0, (byte)(4) }, 0, 0);
                }

                TSingleton<LevelInfoManager>.GetInstance().ChectDataKiller("attackdis", m_context.staticData.AttackRange.ToString(), m_context.InstanceID);
            }
        }

        protected void _SkillLevelChanged(int iCur, int iLast) {
            _InitAnimation(m_iAttackSkillID);
        }

        /// <summary>
        /// Removes each tracked looping effect from the FX controller, then forgets all of them.
        /// </summary>
        protected void _ResetLoopEffect() {
            for (int i = 0; i < m_listLoopEffect.Count; ++i) {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_listLoopEffect[i]);
            }

            m_listLoopEffect.Clear();
        }

        /// <summary>
        /// Calls the Lua callback with the skill ID, level, clip name and key percent, and reads
        /// slot 1 as a '|'-separated list of effect IDs. Each ID is parsed with int.Parse and
        /// invoked on the current enemy after target selection. Any exception is logged with the
        /// clip name.
        /// </summary>
        private void _CmpSkillLuaEvent(AnimationKeyInfo keyInfo) {
            if (m_luaState == null) {
                return;
            }

            HeroSkillModel curSkill = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
            if (curSkill == null) {
                return;
            }

            try {
                // lua 技能触发时间
                m_luaState.GetGlobal(LUA_CALLBACK_FUN);
                m_luaState.PushInteger(m_iAttackSkillID);
                m_luaState.PushInteger(curSkill.level.Value);
                m_luaState.PushString(keyInfo.AnimationName);
                m_luaState.PushNumber(keyInfo.KeyPercent);

                string effects = m_luaState.ToString(1);
                // 技能
                if (!string.IsNullOrEmpty(effects)) {
                    string[] listEffectID = effects.Split('|');

                    SkillParam skillParam = SkillParam.AutoCreate();
                    skillParam.listTarget.Add(m_context.CurrentEnemy);
                    skillParam.raiser = m_context;
                    skillParam.loc = m_context.transform.position;
                    skillParam.Targetloc = m_context.transform.position;

                    for (int i = 0; i < listEffectID.Length; ++i) {
                        int iEffectID = int.Parse(listEffectID[i]);
                        UseHeroSkillHelper.SelectSkillTarget(m_context, curSkill.Model, skillParam);

                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(iEffectID, skillParam);
                    }
                }
                m_luaState.Pop(1);
            } catch (Exception e) {
                DevDebug.LogError(string.Format("回调动作 {0} lua 失败 {1}", keyInfo.AnimationName, e));
            }
        }

        #region 关于动画播放时间技巧

        /// <summary>
        /// With the trigger-change setting on, the pre-hit speed is divided by 1.3, so 1.3 plays at
        /// 1.0; otherwise it stays m_fAnimSpeed.
        /// </summary>
        private float _GetKeypro() {
            if (m_context == null || null == m_context.animation) {
                return m_fAnimSpeed;
            }

            if (!TSingleton<LevelInfoManager>.GetInstance().NormalAttackTriggerChange) {
            } else {
                return m_fAnimSpeed / 1.3f;
            }

            return m_fAnimSpeed;
        }

        /// <summary>
        /// With the setting on, the speed is scaled by normalized time over remaining time. Speed
        /// 1.0 at normalized 0.4, with 1.0 s of play time and 0.5 s elapsed, gives 1.0 × 0.4 / 0.5
        /// = 0.8.
        /// </summary>
        private float _GetKeyend() {
            if (m_context == null || null == m_context.animation) {
                return m_fAnimSpeed;
            }

            if (!TSingleton<LevelInfoManager>.GetInstance().NormalAttackTriggerChange) {
            } else {
                return m_fAnimSpeed * m_context.animation.CurNormlizedTime() / (m_fRelTotalPalyTime - m_fCurTime);
            }

            return m_fAnimSpeed;
        }
        #endregion




        /// <summary>
        /// Wait equals the unplayed fraction after the key, scaled by attack speed. Key 0.6 at
        /// speed 1000 gives 0.4 s, and at speed 800 gives 0.5 s.
        /// </summary>
        private void _OnCmpAttack(AnimationKeyInfo keyInfo) {
            m_fLastAttackTime = Time.time;
            m_fAttackWaitTime = (1000.0f * (1.0f - keyInfo.KeyPercent)) / m_fCurAtkSpeed;
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE) {
                m_fLastEnterTime = 0;
            }
        }
        /// <summary>
        /// Clears the attack wait, and logs instead when it is already 0.
        /// </summary>
        private void SetAttackCD()
        {
            if (m_fAttackWaitTime != 0)
            {
                m_fAttackWaitTime = 0f;
            }else{
                DevDebug.Log("too early Use Skill CoolDwon NormalAttack --- heroAttackState");
            }
        }
        public delegate void OnAttackStart(DynamicCharactor dyCharactor, int animIndex, float speed);
    }
}
