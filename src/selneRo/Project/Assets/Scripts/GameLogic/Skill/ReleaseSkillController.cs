/*
 * Runs one character's skill casting. A skill-request event stores a SkillParam in that skill's
 * slot. StartSkill plays the skill animation and resets timing, and each Update advances elapsed
 * time along the skill's StepTimeRoutine, applying effects at each step boundary and ending the
 * skill after the last entry. Animation key callbacks, registered per animation name, play audio,
 * effects and Lua-chosen effects; looping or cancelable effects are kept per skill slot so ending
 * or disposing can remove them. InitStart sizes the per-slot lists when Context is assigned, so
 * Context must be set before StartSkill, Load or any event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using xGameData.Skill;
using xGameData.Animation;
using xGameData.Charactor;
using xGameData.FX;
using xGameEngine.FX;
using xGameEngine.Audio;
using xGameUtility.Helper;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill
{
    /// <summary>
    /// Only Update, Save/Load, Dispose and the event handlers carry behaviour; Init, FixedUpdate,
    /// Reset, Clear and onCVisible do nothing.
    /// </summary>
    public class ReleaseSkillController : IClear, IDisposable2, IController<DynamicCharactor>
    {
        /// <summary>
        /// Enemy captured at StartSkill when it is alive. Click-attack skills keep facing,
        /// range-checking and hitting this character; _EndSkill sets it back to null.
        /// </summary>
        public DynamicCharactor m_StartTarget = null;
        /// <summary>
        /// Captured at StartSkill when Context.CurrentTransmits is non-null, then used as the only
        /// target of the skill whose model index is 4.
        /// </summary>
        public DynamicCharactor m_StartTransmits = null;
        /// <summary>
        /// Static cache from an animation name to its "new_"-prefixed form. It is shared by every
        /// instance, and Dispose on any instance empties it.
        /// </summary>
        private static Dictionary<string, string> cacheAnimStringDict = new Dictionary<string, string>();
        private static string LUA_CALLBACK_FUN = "AnimationCallback";
        /// <summary>
        /// Seconds a received hit stays active for hit-interruptible skills.
        /// </summary>
        private static float HIT_COUNT_DOWN_TIME = 0.5f;
        /// <summary>
        /// Lua state read by _CmpSkillLuaEvent; that method returns without acting while this is
        /// null.
        /// </summary>
        private xGameLuaMgr m_luaState = null;
        private DynamicCharactor m_context = null;
        public DynamicCharactor Context
        {
            get { return m_context; }
            // Each non-null assignment loads the Lua state into mLuaState and runs InitStart,
            // which appends per-slot entries and registers listeners. Assigning null does neither.
            set
            {
                m_context = value;
                if (m_context != null)
                {
                    mLuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("HuichengKeyData");
                    InitStart();
                }
            }
        }

        /// <summary>
        /// ID of the most recently started skill. _EndSkill compares it before dropping a slot's
        /// SkillParam.
        /// </summary>
        private int curSkillID = 0;

        /// <summary>
        /// Maps an animation name to the skill slot that registered it. Key callbacks use it to
        /// find their skill and which loop-effect list to fill, and Dispose walks it to unregister
        /// callbacks.
        /// </summary>
        private Dictionary<string, int> m_dicAnimFindSkillIndex = new Dictionary<string, int>();

        //技能循环流程播放类特效 用于打断即播放完成 管理器打断了也还是播放着问题
        private List<List<FXActor>> m_listSkillLoopFXs = new List<List<FXActor>>();

        /// <summary>
        /// Queue of effect keys that Update plays in one pass and then empties; _ClearSkillLoopFXs
        /// also empties it.
        /// </summary>
        private List<AnimationKeyInfo> m_listKeyAction = new List<AnimationKeyInfo>();
        /// <summary>
        /// Audio keys played by the running skill's animation, kept so _EndSkill can stop them.
        /// </summary>
        private List<AnimationKeyInfo> m_listAudioAction = new List<AnimationKeyInfo>();

        /// <summary>
        /// One SkillParam per skill slot, set by _OnReqUseSkillEvent or Load. StartSkill refuses a
        /// slot whose entry is null.
        /// </summary>
        private List<SkillParam> m_listParams = new List<SkillParam>();
        /// <summary>
        /// Per-slot position in StepTimeRoutine; StartSkill and _EndSkill reset it to 0.
        /// </summary>
        private List<int> m_liststeps = new List<int>();
        /// <summary>
        /// Resolved animation name of the current skill. UpdateSkill restarts it if it is no longer
        /// playing; "0" and empty mean no animation.
        /// </summary>
        private string m_animname = string.Empty;
        private float m_animspeed = 1f;
        private int m_iCurrentSkillIdx = -1;//-1表示当前无释放中的技能
        private HeroSkillModel m_curSkillMdl = null;
        /// <summary>
        /// Seconds since StartSkill, advanced with Time.deltaTime in UpdateSkill. Save writes it
        /// and Load restores it.
        /// </summary>
        private float m_fElapseTime = 0;
        /// <summary>
        /// Elapsed time at which the cooldown is triggered. It is set to -1 after firing so the
        /// trigger happens once per cast.
        /// </summary>
        private float m_fTriggerCDTime = 0;
        /// <summary>
        /// Elapsed time after which the skill may become interruptible; set to -1 once handled.
        /// </summary>
        private float m_fCanInterruptTime = 0;
        /// <summary>
        /// Set when UpdateSkill reaches a valid step and cleared by _EndSkill; the step loop stops
        /// as soon as it is false.
        /// </summary>
        private bool m_skillrunning = false;

        public void Init()
        {
        }

        /// <summary>
        /// Still returns the last started skill after it ends, because _EndSkill does not reset
        /// m_curSkillMdl.
        /// </summary>
        public int GetCurSkillModel()
        {
            if (m_curSkillMdl != null)
            {
                return m_curSkillMdl.ID;
            }
            return -1;
        }

        /// <summary>
        /// Writes -1 alone when no skill slot is active or its param is missing. Otherwise it
        /// writes the slot index, effect instance ID, loc and Targetloc as six floats, the raiser
        /// ID or -1, a target count followed by each target ID or -1, the flags and IDs, and
        /// finally the elapsed time. Load reads fields in exactly this order.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            SkillParam tmodel = null;
            if (m_iCurrentSkillIdx >= 0 && m_iCurrentSkillIdx < m_listParams.Count)
            {
                tmodel = m_listParams[m_iCurrentSkillIdx];
            }
            if (tmodel == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(m_iCurrentSkillIdx);
                bw.Write(tmodel.EffectIntanceID);
                bw.Write(tmodel.loc.x);
                bw.Write(tmodel.loc.y);
                bw.Write(tmodel.loc.z);
                bw.Write(tmodel.Targetloc.x);
                bw.Write(tmodel.Targetloc.y);
                bw.Write(tmodel.Targetloc.z);
                if (tmodel.raiser != null)
                {
                    bw.Write(tmodel.raiser.InstanceID);
                }
                else
                {
                    bw.Write(-1);
                }
                // A null list and an empty list are both written as count 0, so Load restores an
                // empty list.
                if (tmodel.listTarget == null || tmodel.listTarget.Count == 0)
                {
                    bw.Write(0);
                }
                else
                {
                    bw.Write(tmodel.listTarget.Count);
                    for (int i = 0; i < tmodel.listTarget.Count; i++)
                    {
                        bw.Write(tmodel.listTarget[i] != null ? tmodel.listTarget[i].InstanceID : -1);
                    }
                }
                bw.Write(tmodel.ForceRelease);
                bw.Write(tmodel.SkillSourceType);
                bw.Write(tmodel.SkillIntanceID);
                bw.Write(tmodel.AIObjectSycID);
                bw.Write(m_fElapseTime);
            }
        }

        /// <summary>
        /// Mirrors Save. It returns true after reading -1 or a full record, and returns false after
        /// logging if any read or restore step throws.
        /// </summary>
        public bool Load(BinaryReader br)
        {
            try
            {
                int index = br.ReadInt32();
                if (index >= 0)
                {
                    SkillParam tmodel = SkillParam.AutoCreate();
                    tmodel.EffectIntanceID = br.ReadInt32();
                    tmodel.loc.x = br.ReadSingle();
                    tmodel.loc.y = br.ReadSingle();
                    tmodel.loc.z = br.ReadSingle();
                    tmodel.Targetloc.x = br.ReadSingle();
                    tmodel.Targetloc.y = br.ReadSingle();
                    tmodel.Targetloc.z = br.ReadSingle();
                    int instanceID = br.ReadInt32();
                    // Characters are looked up by saved instance ID, so raiser and targets are
                    // rebuilt from whichever characters exist when loading.
                    tmodel.raiser = DynamicCharactorMgr.GetInstance().FindCharactor(instanceID);
                    int targetCnt = br.ReadInt32();
                    tmodel.listTarget.Clear();
                    for (; targetCnt > 0; --targetCnt)
                    {
                        int target = br.ReadInt32();
                        tmodel.listTarget.Add(DynamicCharactorMgr.GetInstance().FindCharactor(target));

                    }
                    tmodel.ForceRelease = br.ReadBoolean();
                    tmodel.SkillSourceType = br.ReadInt32();
                    tmodel.SkillIntanceID = br.ReadInt32();
                    tmodel.AIObjectSycID = br.ReadInt32();
                    // The loaded param is stored only when the index is inside the per-slot list.
                    if (index < m_listParams.Count)
                    {
                        m_listParams[index] = tmodel;
                    }
                    // StartSkill resets m_fElapseTime to 0, so the saved time must be read after
                    // it. With routine {0.2, 0.5, 1.0} and a restored time of 0.6, the next Update
                    // fires steps 0 and 1 in a single frame.
                    this.StartSkill(index);
                    this.m_fElapseTime = br.ReadSingle();
                }
                return true;
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("ReleaseSkillController Load error {0}", e.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Returns false without changes when the slot has no model or level model, and ends the
        /// slot and returns false when its param is null. Otherwise it captures targets, resets
        /// timers and the step counter, and plays the animation. For TARGET release skills it also
        /// selects targets and applies the release effects at once.
        /// </summary>
        public bool StartSkill(int index)
        {
            HeroSkillModel tmodel = Context.GetSkillModelByIndex(index);
            if (tmodel == null || tmodel.LevelModel == null)
            {
                return false;
            }
            if (m_listParams[index] == null)
            {
                ForceEndSkill(index);
                return false;
            }
            curSkillID = tmodel.ID;
            // Only a living current enemy replaces m_StartTarget; otherwise the previous value
            // stays.
            if (Context.CurrentEnemy != null && Context.CurrentEnemy.Alive.Value)
            {
                m_StartTarget = Context.CurrentEnemy;
            }
            if (Context.CurrentTransmits != null)
            {
                m_StartTransmits = Context.CurrentTransmits;
            }
            m_iCurrentSkillIdx = index;
            m_fElapseTime = 0;
            m_liststeps[index] = 0;
            m_curSkillMdl = tmodel;
            m_curSkillMdl.CanInterrupt = false;//开始技能 是否可以打断为否
            // Copies the per-cast trigger times from the model; UpdateSkill replaces each with -1
            // once it fires.
            m_fTriggerCDTime = m_curSkillMdl.TriggerCDTime;
            m_fCanInterruptTime = m_curSkillMdl.CanInterruptTime;
            m_bHit = false;

            //播放技能动作以及处理相关DIC，目的为当做动作回调时找到该动过进行处理
            _StartSkillPer(index);

            //单位选择类技能只进行释放特效的处理
            if (tmodel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.TARGET)
            {
                UseHeroSkillHelper.SelectSkillTarget(Context, tmodel.Model, m_listParams[index]);
                // Release effects run only if target selection found at least one target.
                if (m_listParams[index].listTarget.Count > 0)
                {
                    for (int i = 0; i < tmodel.LevelModel.ReleaseSkillEffect.Count; i++)
                    {
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(tmodel.LevelModel.ReleaseSkillEffect[i], m_listParams[index]);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Ends the given slot through _EndSkill and returns its result.
        /// </summary>
        public bool ForceEndSkill(int index)
        {
            return _EndSkill(index);
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable { get; set; }
        public void onCVisible(bool bCVisible)
        {

        }
        public void Reset()
        {

        }

        /// <summary>
        /// Removes both level-event listeners and the state listener, then unregisters each
        /// animation key callback before the name map is cleared. Loop effects are removed slot by
        /// slot before their lists go. Setting Context to null afterwards does not rerun InitStart.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnHitEvent);
            if (Context != null)
            {
                Context.RemoveStateChangeListener(3026, _PlayAnimChanged);
                // The map is the only record of registered animation names, so this loop must come
                // before m_dicAnimFindSkillIndex.Clear().
                foreach (KeyValuePair<string, int> kp in m_dicAnimFindSkillIndex)
                {
                    if (null != Context.animation)
                    {
                        Context.animation.UnregisterKeyEvent(kp.Key, _OnAnimKeyEvent);
                    }
                }
            }
            m_dicAnimFindSkillIndex.Clear();
            // _ClearSkillLoopFXs indexes into m_listSkillLoopFXs, so every slot is emptied before
            // the outer list is cleared.
            for (int i = 0; i < m_listSkillLoopFXs.Count; i++)
            {
                _ClearSkillLoopFXs(i);
            }
            m_listSkillLoopFXs.Clear();
            m_listKeyAction.Clear();
            m_listAudioAction.Clear();
            m_listAudioID.Clear();
            m_listParams.Clear();
            m_liststeps.Clear();
            Context = null;
            mLuaState = null;
            if (cacheAnimStringDict != null)
            {
                cacheAnimStringDict.Clear();
            }
        }

        public void Clear()
        {

        }

        /// <summary>
        /// Advances the running skill, counts down the hit window with Time.deltaTime rather than
        /// the argument, then plays any queued effect keys. At 60 frames per second the 0.5 s hit
        /// window lasts about 30 frames.
        /// </summary>
        public int Update(float fElpaseTime)
        {
            UpdateSkill();
            if (m_bHit)
            {
                m_bHitCountDown -= Time.deltaTime;
                if (m_bHitCountDown <= 0)
                {
                    m_bHit = false;
                    m_bHitCountDown = 0;
                }
            }

            // With nothing queued or no character there is nothing to play.
            if (m_listKeyAction.Count <= 0 || null == Context)
            {
                return 0;
            }
            //只播当前队伍特效
            if (Context.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                // For characters not on the player's team, queued effects play only when
                // VisibleMask is zero. Otherwise this returns before the queue is cleared, so
                // entries remain queued.
                if (Context.VisibleMask != 0x00)
                {
                    //不可见不播放
                    return 0;
                }
            }

            for (int i = 0; i < m_listKeyAction.Count; ++i)
            {
                // Each key gets its own pooled FXParam filled from the character's transform,
                // scale, audio, quality, team and skin.
                FXParam param = TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = Context.transform;
                param.iScale = Context.staticData.EffectScale;
                param.audioSource = Context.audio;
                param.iQuality = (int)QualityManager.GetInstance().QualitySetter;
                param.onAttachToParent = Context.GetAttachSfxHandler();
                param.TargetType = (int)Context.staticData.RoleType;
                param.teamId = Context.TeamID;
                param.skinId = Context.SkinID;
                param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;

                if (m_listKeyAction[i].KeyType == AnimationKeyDefine.KeyType.EFFECT)
                {
                    float LifeTime = 1;
                    //host controll the effect
                    FXActor tmpActor = TSingleton<FXController>.GetInstance().PlayEffect(m_listKeyAction[i].KeyAction, param, out LifeTime);
                    // A LifeTime of -1 from PlayEffect marks an endless effect. It is stored under
                    // the slot of its animation so that ending that skill removes it.
                    if (tmpActor != null && LifeTime == -1.0f)
                    {
                        //加到无限时间循环特效
                        m_listSkillLoopFXs[m_dicAnimFindSkillIndex[m_listKeyAction[i].AnimationName]].Add(tmpActor);
                    }
                }

            }
            m_listKeyAction.Clear();
            return 0;
        }

        /// <summary>
        /// 进入游戏只加载一次，主要用于添加事件监听
        /// </summary>			
        private void InitStart()
        {
            if (Context == null)
            {
                return;
            }
            // Appends one entry per skill slot to each per-slot list so their indices match
            // GetSkillModelByIndex.
            for (int i = 0; i < Context.GetCharactorSkillCount(); ++i)
            {
                m_listSkillLoopFXs.Add(new List<FXActor>());
                m_listParams.Add(null);
                m_liststeps.Add(0);
            }

			// These are level-wide events; each handler filters for this character itself.
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnHitEvent);

            // When this state turns false, _PlayAnimChanged ends every skill slot.
            Context.AddStateChangeListener(3026, _PlayAnimChanged);
        }

        /// <summary>
        /// Called each frame. It does nothing without a running skill with full model data, and a
        /// dead caster ends the skill. It then advances time, applies the interrupt and cooldown
        /// timings, fires due steps, restarts a stopped animation, and ends the skill if a hit
        /// landed and the skill is hit-interruptible.
        /// </summary>
        private void UpdateSkill()
        {
            if (m_iCurrentSkillIdx < 0)
            {
                return;
            }
            if (null == m_curSkillMdl || null == m_curSkillMdl.Model || m_curSkillMdl.LevelModel == null)
            {
                return;
            }
            if (false == Context.Alive.Value)
            {
                _StopSkill();
                return;
            }
            m_fElapseTime += Time.deltaTime;

            if (m_iCurrentSkillIdx >= m_listParams.Count || m_listParams[m_iCurrentSkillIdx] == null)
            {
                return;
            }

            IList<float> routine = m_curSkillMdl.StepTimeRoutine;
            // A step counter outside the routine, or a missing routine, only makes the skill
            // interruptible; it does not end it.
            if (m_liststeps[m_iCurrentSkillIdx] < 0 || routine == null || m_liststeps[m_iCurrentSkillIdx] >= routine.Count)
            {
                m_curSkillMdl.CanInterrupt = true;
                return;
            }
            m_skillrunning = true;

            // When the interrupt time is reached, only skills that are not Moveable become
            // interruptible. The time is then cleared so this check runs once.
            if (m_fCanInterruptTime >= 0 && m_fElapseTime >= m_fCanInterruptTime)
            {
                if (!m_curSkillMdl.Model.Moveable)
                {
                    m_curSkillMdl.CanInterrupt = true;
                }
                m_fCanInterruptTime = -1.0f;
            }

            // _CheckSkillState can itself end click-attack skills whose target died or left range,
            // so nothing below runs for them.
            if (!_CheckSkillState(m_curSkillMdl))
            {
                return;
            }
            if (m_fTriggerCDTime >= 0 && m_fElapseTime >= m_fTriggerCDTime)
            {
                _TriggerCD();
                m_fTriggerCDTime = -1.0f;
            }
            // The slot is copied so the loop keeps reading the same step counter even if _EndSkill
            // resets m_iCurrentSkillIdx.
            int tempIdx = m_iCurrentSkillIdx;
            // Consumes every step whose time has passed, so a long frame can fire several steps.
            // With routine {0.1, 0.3, 0.8} and elapsed 0.35, steps 0 and 1 fire and the counter
            // stops at 2. When elapsed reaches 0.8, that last entry ends the skill instead of
            // firing an effect.
            while (routine[m_liststeps[tempIdx]] <= m_fElapseTime)
            {
                if (m_skillrunning == false)
                {
                    break;
                }
                if (m_liststeps[tempIdx] < routine.Count - 1)
                {
                    _ImplementSkillEffect(m_curSkillMdl, m_iCurrentSkillIdx, m_liststeps[tempIdx]);
                    m_liststeps[tempIdx]++;
                }
                else
                {
                    //结束
                    m_curSkillMdl.CanInterrupt = true;
                    _StopSkill();
                    return;
                }
            }
                // Restarts the animation if it stopped. Looping clips resume at the skill speed,
                // and non-looping ones fall back to the battle-stand clip for the character's
                // current animation index.
                if (m_animname != string.Empty && !m_animname.Equals("0") && null != m_context.animation && false == m_context.animation.IsWillPlaying(m_animname))
                {
                    if (m_context.animation.IsLoop(m_animname))
                    {
                        m_context.animation.SetAnimationSpeed(m_animname, m_animspeed);
                        m_context.animation.CrossFade(m_animname);
                    }
                    else
                    {
                        string tmpname = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimBattleStand, m_context.AnimationIndex.Value);
                        m_context.animation.CrossFade(tmpname);
                    }
                }

            //被打断技能
            if (m_bHit && m_curSkillMdl.Model.HitInterruptSKill)
            {
                _StopSkill();
            }
        }

        /// <summary>
        /// In PVE, if CmplAfterUseSkill succeeds, it raises the use-skill-key event with the skill
        /// ID and index. Outside PVE, only the main hero acts, sending protocol 115 with the skill
        /// ID, the current enemy ID as a short (0 when there is none) and a byte of 2.
        /// </summary>
        private void _TriggerCD()
        {
            if (m_curSkillMdl == null)
            {
                return;
            }
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                if (UseHeroSkillHelper.CmplAfterUseSkill(m_curSkillMdl.ID, Context))
                {
                    UseSkillSuccessArgs tparam = new UseSkillSuccessArgs();
                    tparam.SkillID = m_curSkillMdl.ID;
                    tparam.SkillIndex = m_curSkillMdl.index;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, m_context, tparam);
                }
            }
            else if (TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == Context.InstanceID)
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)115, new object[] { m_curSkillMdl.ID, (short)(Context.CurrentEnemy == null ? 0 : Context.CurrentEnemy.InstanceID), (byte)2, }, Context.TeamID, 1);
            }
        }

        /// <summary>
        /// Resolves the animation name and speed. Slots 3 and 4 get their effect and audio from
        /// Lua, while other slots register animation key callbacks. It then plays the animation, or
        /// calls ResetNull when the clip is missing. For the main hero with a ChannelTime above 0,
        /// it raises a channel event of type 1; _EndSkill later raises type 0.
        /// </summary>
        private void _StartSkillPer(int index)
        {
            HeroSkillModel tmodel = Context.GetSkillModelByIndex(index);
            if (tmodel == null)
            {
                DevDebug.LogError("The SkillIndex Error Index = " + index);
                return;
            }
            m_animname = RealAnimationName(tmodel.Model.SkillAnimation);
            m_animspeed = _GetAnimSpeed(tmodel);
            if (index == 3 || index == 4)
            {
                SkillLuaEvent(index);//战士的技能动作没有特效 全部lua控制
            }
            else
            {
                _AddSkillAnimationCallBack(index, m_animname);
            }

            tmodel.CanInterrupt = false;
            if (null != Context.animation)
            {
                if (Context.animation.HasAnimation(m_animname))
                {
                    Context.animation.SetAnimationSpeed(m_animname, m_animspeed);
                    Context.animation.Play(m_animname, false);
                }
                else
                {
                    Context.animation.ResetNull();
                }
            }

            if (Context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && tmodel.ChannelTime > 0)
            {
                ChannelSkillParam param = TEventArgs<ChannelSkillParam>.AutoCreate();
                param.SkillIndex = tmodel.index;
                param.SkillChannelType = 1;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_CHANNEL_SKILL, Context, param);
            }
        }

        /// <summary>
        /// SKillAnimSpeed is a percentage, so 120 gives 1.2. In RobMoney map mode, a non-TARGET
        /// skill with fewer than three step times and CanAccelerateSkill set gets double that, 2.4.
        /// </summary>
        private float _GetAnimSpeed(HeroSkillModel tmodel)
        {
            if (tmodel == null || tmodel.Model == null)
            {
                return 1;
            }
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.RobMoney
                && tmodel.Model.ReleaseType != SkillModelDefine.ESkillReleaseType.TARGET
                && tmodel.StepTimeRoutine.Count < 3 && tmodel.CanAccelerateSkill)//多段吟唱的技能不改变时间
            {
                return tmodel.Model.SKillAnimSpeed / 100.0f * 2.0f;
            }
            return tmodel.Model.SKillAnimSpeed / 100.0f;
        }

        /// <summary>
        /// Seconds left in the hit window started by _OnHitEvent.
        /// </summary>
        private float m_bHitCountDown = 0.0f;
        private bool m_bHit = false;
        bool _StopSkill()
        {
            return _EndSkill(m_iCurrentSkillIdx);
        }

        /// <summary>
        /// Only a change to false matters; it ends every slot, whichever one is running.
        /// </summary>
        protected void _PlayAnimChanged(bool bCur, bool bLast)
        {
            if (!bCur)
            {
                for (int i = 0; i < Context.GetCharactorSkillCount(); ++i)
                {
                    if (null != Context)
                    {
                        _EndSkill(i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the slot has no model or lies beyond the skill count. Otherwise it
        /// clears the running index and step counter, stops recorded audio, removes the slot's loop
        /// effects, and marks the model as not running and interruptible. It then sets state 3024
        /// and, for the main hero, raises the channel end event.
        /// </summary>
        bool _EndSkill(int index)
        {
            HeroSkillModel tmodel = Context.GetSkillModelByIndex(index);
            if (tmodel == null || tmodel.Model == null)
            {
                return false;
            }
            if (index >= Context.GetCharactorSkillCount())
            {
                return false;
            }


            m_iCurrentSkillIdx = -1;
            m_liststeps[index] = 0;
            if (null != Context && Context.audio != null)
            {
                for (int i = 0; i < m_listAudioAction.Count; ++i)
                {
                    TSingleton<AudioController>.GetInstance().StopAudioSound(Context.audio, m_listAudioAction[i].KeyAction);
                }
                for (int i = 0; i < m_listAudioID.Count; ++i)
                {
                    TSingleton<AudioController>.GetInstance().StopAudioSound(Context.audio, m_listAudioID[i]);
                }
            }
            m_listAudioAction.Clear();

            _ClearSkillLoopFXs(index);

            // The SkillParam is dropped only for the main hero and only when this slot holds the
            // last started skill; in other cases it stays for a later start.
            if (TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == m_context.InstanceID && curSkillID == tmodel.ID)
            {
                m_listParams[index] = null;
            }

            m_StartTarget = null;
            HeroSkillModel data = Context.GetSkillModelByIndex(index);
            if (null != data)
            {
                data.CanInterrupt = true;
                data.IsRunning.Value = false;
                Context.SetState(3024, true);
                if (Context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    ChannelSkillParam param = TEventArgs<ChannelSkillParam>.AutoCreate();
                    param.SkillIndex = data.index;
                    param.SkillChannelType = 0;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_CHANNEL_SKILL, Context, param);
                }
            }
            m_skillrunning = false;

            return true;
        }
        /// <summary>
        /// Audio IDs played by SkillLuaEvent, stopped by _EndSkill.
        /// </summary>
        private List<int> m_listAudioID = new List<int>();
        /// <summary>
        /// Ignores keys from animations not registered in the name map. EVENT keys run the checks,
        /// AUDIO keys play and are recorded for stopping, EFFECT keys play an effect, and Lua keys
        /// ask Lua which skill effects to apply.
        /// </summary>
        private void _OnAnimKeyEvent(AnimationKeyInfo keyInfo)
        {
            if (null == Context)
            {
                return;
            }
            if (!m_dicAnimFindSkillIndex.ContainsKey(keyInfo.AnimationName))
            {
                return;
            }
            if (keyInfo.KeyType == AnimationKeyDefine.KeyType.EVENT)
            {
                _CmplSkillKeyEvent(keyInfo);

            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.AUDIO)
            {
                TSingleton<AudioController>.GetInstance().PlayAudio(keyInfo.KeyAction, Context.audio, Context.TeamID);
                m_listAudioAction.Add(keyInfo);

            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.EFFECT)
            {
                FXParam param = TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = Context.transform;
                param.iScale = Context.staticData.EffectScale;
                param.audioSource = Context.audio;
                param.iQuality = (int)QualityManager.GetInstance().QualitySetter;
                param.onAttachToParent = Context.GetAttachSfxHandler();
                param.TargetType = (int)Context.staticData.RoleType;
                param.teamId = Context.TeamID;
                param.skinId = Context.SkinID;
                param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;

                float LifeTime = 1;
                //host controll the effect
                FXActor tmpActor = TSingleton<FXController>.GetInstance().PlayEffect(keyInfo.KeyAction, param, out LifeTime);
                FXData tEffectData = TSingleton<FXController>.GetInstance().GetData(keyInfo.KeyAction);
                if (tEffectData != null && tmpActor != null)
                {
                    // Endless effects and effects marked cancelable are both kept, so ending the
                    // skill removes them early.
                    if (LifeTime == -1.0f || tEffectData.iSCanacel)
                    {//可打断的特效技能立即结束打断
                        //加到无限时间循环特效
                        m_listSkillLoopFXs[m_dicAnimFindSkillIndex[keyInfo.AnimationName]].Add(tmpActor);
                    }
                }

            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.Lua)
            {//lua解析
                _CmpSkillLuaEvent(keyInfo);
            }
        }
        /// <summary>
        /// Registers one callback per animation name. It returns false with no character, an
        /// out-of-range slot or a missing clip. A name already mapped to a different slot also
        /// returns false and keeps the first mapping. The same slot returns true without
        /// registering again, which avoids duplicate callbacks.
        /// </summary>
        private bool _AddSkillAnimationCallBack(int skillIndex, string strAnimName)
        {
            if (null == Context)
            {
                return false;
            }
            if (skillIndex >= Context.GetCharactorSkillCount())
            {
                return false;
            }
            if (null != Context.animation)
            {
                // Without an animation component the clip check is skipped, and the name is mapped
                // without registering a callback.
                if (false == Context.animation.HasAnimation(strAnimName))
                {
                    return false;
                }
            }

            int iValue = -1;
            if (m_dicAnimFindSkillIndex.TryGetValue(strAnimName, out iValue))
            {
                if (iValue != skillIndex && strAnimName != string.Empty)
                {
                    return false;
                }
                return true;
            }
            m_dicAnimFindSkillIndex.Add(strAnimName, skillIndex);
            if (null != Context.animation)
            {
                Context.animation.RegisterKeyEvent(strAnimName, _OnAnimKeyEvent);
            }
            return true;
        }
        /// <summary>
        /// Calls the Lua global AnimationCallback with the skill ID, level, animation name and key
        /// percent, then reads a '|'-separated list of effect IDs. For each ID it reselects targets
        /// and applies that effect; "11|12" would apply two. A non-numeric part throws in int.Parse
        /// and is logged, after earlier IDs have already run.
        /// </summary>
        private void _CmpSkillLuaEvent(AnimationKeyInfo keyInfo)
        {
            int iSkillIndex = -1;
            if (!m_dicAnimFindSkillIndex.TryGetValue(keyInfo.AnimationName, out iSkillIndex))
            {
                return;
            }
            HeroSkillModel tmpSkillModel = Context.GetSkillModelByIndex(iSkillIndex);
            if (null == tmpSkillModel)
            {
                return;
            }
            if (null == m_luaState)
            {
                return;
            }
            try
            {
                m_luaState.GetGlobal(LUA_CALLBACK_FUN);
                m_luaState.PushInteger(tmpSkillModel.ID);
                m_luaState.PushInteger(tmpSkillModel.level.Value);
                m_luaState.PushString(keyInfo.AnimationName);
                m_luaState.PushNumber(keyInfo.KeyPercent);
                string str = m_luaState.ToString(1);

                if (str != null && str != "")
                {
                    string[] strs = str.Split('|');
                    foreach (string s in strs)
                    {
                        int id = int.Parse(s);
                        UseHeroSkillHelper.SelectSkillTarget(Context, tmpSkillModel.Model, m_listParams[iSkillIndex]);
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(id, m_listParams[iSkillIndex]);
                    }
                }

                m_luaState.Pop(1);

            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调动作 {0} lua 失败 {1}", keyInfo.AnimationName, e));
            }
        }

        /// <summary>
        /// Receives every damage event, but only hits on this character start the window. A new hit
        /// resets it to the full 0.5 s.
        /// </summary>
        protected virtual void _OnHitEvent(object sender, EventArgs e)
        {
            DamageInfo tparam = e as DamageInfo;
            if (null == tparam)
            {
                return;
            }
            //被攻击
            if (tparam.iDefencerID != Context.InstanceID)
            {
                return;
            }
            m_bHit = true;
            m_bHitCountDown = HIT_COUNT_DOWN_TIME;
        }
        /// <summary>
        /// Checks that the caster is alive, that the animation is registered, and that
        /// _checkCanUseEffect passes for its slot.
        /// </summary>
        private void _CmplSkillKeyEvent(AnimationKeyInfo keyInfo)
        {
            if (!Context.Alive.Value)
            {
                return;
            }
            int iSkillIndex = -1;
            if (!m_dicAnimFindSkillIndex.TryGetValue(keyInfo.AnimationName, out iSkillIndex))
            {
                return;
            }
            if (!_checkCanUseEffect(iSkillIndex))
            {
                return;
            }
        }
        /// <summary>
        /// Non-click-attack skills and non-TARGET skills always pass. For TARGET click-attack
        /// skills, it ends the skill when the start target is missing, dead, or beyond HurtSettle
        /// measured with both collider radii; otherwise the caster turns to face the target.
        /// </summary>
        bool _CheckSkillState(HeroSkillModel skillModel)
        {
            if (skillModel == null || skillModel.Model == null || skillModel.LevelModel == null)
            {
                return false;
            }
            if (skillModel.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.TARGET && skillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.CLICK_ATTACK)
            {
                if (m_StartTarget == null || !m_StartTarget.Alive.Value)
                {
                    //停止技能结束
                    _StopSkill();
                    return false;
                }
                //朝向
                if (CharactorHelper.IsValid(m_StartTarget) && CharactorHelper.IsValid(m_context))
                {
                    Context.RotateToPosistion(m_StartTarget.transform.position);
                }
                if (!xGameObjectUtility.DistanceInScopeWithBound(m_context.transform.position, m_context.colliderRaidus, m_StartTarget.transform.position, m_StartTarget.colliderRaidus,
                    skillModel.LevelModel.HurtSettle))
                {
                    _StopSkill();
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Reselects targets at each step. A click-attack skill with a living start target uses
        /// [target, caster] instead. In PVP, for the main hero whose role passes
        /// IsServerHeroTestID, only step 0 sends protocol 115 with the first target ID (0 when
        /// there is none) and a byte of 1, and no effect is applied locally. Every other case
        /// applies the level model's effects locally.
        /// </summary>
        void _ImplementSkillEffect(HeroSkillModel skillModel, int index, int times = 0)
        {
            //重新找到目标是为了指定目标方式获取
            UseHeroSkillHelper.SelectSkillTarget(Context, skillModel.Model, m_listParams[index]);
            //点选目标则以指定目标为主
            if (skillModel.Model.OprationType == SkillModelDefine.ESkillOperationType.CLICK_ATTACK
                && m_StartTarget != null && m_StartTarget.Alive.Value)
            {
                m_listParams[index].listTarget.Clear();
                m_listParams[index].listTarget.Add(m_StartTarget);
                m_listParams[index].listTarget.Add(Context);
            }
            // This check comes after the click-attack override, so for model index 4 the stored
            // m_StartTransmits wins.
            if (skillModel.index == 4)
            {
                m_listParams[index].listTarget.Clear();
                m_listParams[index].listTarget.Add(m_StartTransmits);  // 枪手使用了随机，目标在起始时确定
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == Context.InstanceID
               && UseHeroSkillHelper.IsServerHeroTestID(Context.staticData.RoleID))
            {
                //远程技能服务器都会发消息回来，不能在这做
                if (times == 0)
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)115, new object[] { skillModel.ID, (short)(m_listParams[index] == null || m_listParams[index].listTarget.Count <= 0 || m_listParams[index].listTarget[0] == null
                                                                                               ? 0 : m_listParams[index].listTarget[0].InstanceID) , (byte)1, }, Context.TeamID, 1);
                }
            }
            else
            {
                UseHeroSkillHelper.InvokeSkillEffect(skillModel.LevelModel, m_listParams[index]);
            }

        }

        /// <summary>
        /// Applies the same target rules as _ImplementSkillEffect without step gating. In PVE it
        /// also raises the use-skill-key event.
        /// </summary>
        private void _InvokeSkillEffect(int index)
        {
            HeroSkillModel tmodel = Context.GetSkillModelByIndex(index);
            if (tmodel == null)
            {
                return;
            }

            if (m_listParams[index] == null)
            {
                DevDebug.LogError(string.Format("帧触发技能失败，未找到技能{0}的参数 {1}", tmodel.ID, index));
                return;
            }
            HeroSkillModel curSkill = Context.GetSkillModelBySkillID(tmodel.ID);
            if (curSkill == null)
            {
                return;
            }
            //重新找到目标是为了指定目标方式获取
            UseHeroSkillHelper.SelectSkillTarget(Context, tmodel.Model, m_listParams[index]);
            //点选目标则以指定目标为主
            if (tmodel.Model.OprationType == SkillModelDefine.ESkillOperationType.CLICK_ATTACK
                && m_StartTarget != null && m_StartTarget.Alive.Value)
            {
                m_listParams[index].listTarget.Clear();
                m_listParams[index].listTarget.Add(m_StartTarget);
                m_listParams[index].listTarget.Add(Context);  // 自己方向为点击的目标，这个方向可以修改的
            }
            if (tmodel.index == 4)
            {
                m_listParams[index].listTarget.Clear();
                m_listParams[index].listTarget.Add(m_StartTransmits);  // 枪手使用了随机，目标在起始时确定
            }
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == Context.InstanceID
               && UseHeroSkillHelper.IsServerHeroTestID(Context.staticData.RoleID))
            {
                //远程技能服务器都会发消息回来，不能在这做
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)115, new object[] { tmodel.ID, (short)(m_listParams[index] == null || m_listParams[index].listTarget.Count <= 0 || m_listParams[index].listTarget[0] == null
                                                                                               ? 0 : m_listParams[index].listTarget[0].InstanceID) , (byte)1, }, Context.TeamID, 1);
            }
            else
            {
                UseHeroSkillHelper.InvokeSkillEffect(tmodel.LevelModel, m_listParams[index]);
            }
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                UseSkillSuccessArgs tparam = new UseSkillSuccessArgs();
                if (tmodel != null)
                {
                    tparam.SkillID = tmodel.ID;
                    tparam.SkillIndex = tmodel.index;
                }
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, m_context, tparam);
            }
        }

        /// <summary>
        /// Returns false when there is no model or param, or for a click-attack skill with no
        /// current enemy and no selected targets.
        /// </summary>
        private bool _checkCanUseEffect(int index)
        {
            HeroSkillModel tmodel = Context.GetSkillModelByIndex(index);
            if (tmodel == null)
            {
                return false;
            }
            if (m_listParams[index] == null)
            {
                return false;
            }
            if (tmodel.Model.OprationType == SkillModelDefine.ESkillOperationType.CLICK_ATTACK
                && Context.CurrentEnemy == null && m_listParams[index].listTarget.Count <= 0)
            {
                return false;
            }
            return true;//true可以继续播放
        }
        /// <summary>
        /// Removes each stored loop effect of the slot, then empties that list and the key-action
        /// queue. It returns early when no slot lists exist, as before InitStart or after Dispose.
        /// </summary>
        private void _ClearSkillLoopFXs(int index)
        {
            if (m_listSkillLoopFXs.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < m_listSkillLoopFXs[index].Count; ++i)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_listSkillLoopFXs[index][i]);
            }
            m_listSkillLoopFXs[index].Clear();
            m_listKeyAction.Clear();

        }

        /// <summary>
        /// Accepts only requests sent by this character. It stores the request's param in the slot
        /// of the skill found by ID, so a later request replaces an earlier one, and unknown skill
        /// IDs are logged.
        /// </summary>
        protected void _OnReqUseSkillEvent(object sender, EventArgs e)
        {
            DynamicCharactor tActor = sender as DynamicCharactor;
            if (null == tActor || tActor != Context)
            {
                return;
            }
            if (null == Context)
            {
                return;
            }
            UseSkillArgs tparam = e as UseSkillArgs;
            if (null == tparam)
            {
                return;
            }
            HeroSkillModel tSkillModel = Context.GetSkillModelBySkillID(tparam.SkilID);
            if (tSkillModel == null)
            {
                DevDebug.LogError(string.Format("未找到指定技能{0}的Model{1}", tparam.SkilID, Context.staticData.Name));
                return;
            }
            //local
            m_listParams[tSkillModel.index] = tparam.param;

        }

        /// <summary>
        /// When AttackStateType is 1 and the character is a player with an animation component, it
        /// prefers the "new_" variant if that clip exists: "attack" becomes "new_attack" only when
        /// that clip is present. The static cache avoids rebuilding the string.
        /// </summary>
        private string RealAnimationName(string m_animname)
        {
            if (DefaultSettingDefine.AttackStateType == 1)
            {
                if (null != Context.animation && Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_PLAYER)
                {
                    if (!cacheAnimStringDict.ContainsKey(m_animname))
                    {
                        cacheAnimStringDict.Add(m_animname, string.Format("new_{0}", m_animname));
                    }
                    if (Context.animation.HasAnimation(cacheAnimStringDict[m_animname]))
                    {
                        m_animname = cacheAnimStringDict[m_animname];
                        return m_animname;
                    }
                }
            }
            return m_animname;
        }

        private static string LUA_SKILL_EVENT_FUN = "GetHuichengKeyData";
        /// <summary>
        /// Assigned by the Context setter and read by SkillLuaEvent.
        /// </summary>
        private xGameLuaMgr mLuaState = null;
        /// <summary>
        /// Calls the Lua global GetHuichengKeyData with the skill ID and splits the result on '|'.
        /// A numeric first part plays an effect on the caster, kept in the slot's loop list when
        /// endless or cancelable. A numeric second part plays audio and is recorded for _EndSkill.
        /// With "5|7", effect 5 and audio 7 play; parts that fail to parse are skipped.
        /// </summary>
        private void SkillLuaEvent(int skillIndex)
        {
            HeroSkillModel tmpSkillModel = Context.GetSkillModelByIndex(skillIndex);
            if (null == tmpSkillModel)
            {
                return;
            }
            if (null == mLuaState)
            {
                return;
            }
            try
            {
                mLuaState.GetGlobal(LUA_SKILL_EVENT_FUN);
                mLuaState.PushInteger(tmpSkillModel.ID);
                string str = mLuaState.ToString(1);
                if (!string.IsNullOrEmpty(str))
                {
                    string[] splits = str.Split('|');
                    if (splits.Length > 0)
                    {
                        int effId = 0;
                        if (int.TryParse(splits[0], out effId))
                        {
                            FXParam param = TPoolClass<FXParam>.AutoCreate();
                            param.targetTrans = Context.transform;
                            param.iScale = Context.staticData.EffectScale;
                            param.audioSource = Context.audio;
                            param.iQuality = (int)QualityManager.GetInstance().QualitySetter;
                            param.onAttachToParent = Context.GetAttachSfxHandler();
                            param.TargetType = (int)Context.staticData.RoleType;
                            param.teamId = Context.TeamID;
                            param.skinId = Context.SkinID;
                            param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;

                            float LifeTime = 1;
                            //host controll the effect
                            FXActor tmpActor = TSingleton<FXController>.GetInstance().PlayEffect(effId, param, out LifeTime);
                            FXData tEffectData = TSingleton<FXController>.GetInstance().GetData(effId);
                            if (tEffectData != null && tmpActor != null)
                            {
                                if (LifeTime == -1.0f || tEffectData.iSCanacel)
                                {//可打断的特效技能立即结束打断
                                    //加到无限时间循环特效
                                    m_listSkillLoopFXs[skillIndex].Add(tmpActor);
                                }
                            }
                        }
                    }
                    if (splits.Length > 1)
                    {
                        int aduId = 0;
                        if (int.TryParse(splits[1], out aduId))
                        {
                            TSingleton<AudioController>.GetInstance().PlayAudio(aduId, Context.audio, Context.TeamID);
                            m_listAudioID.Add(aduId);
                        }
                    }
                }
                mLuaState.Pop(1);

            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调动作 {0} lua 失败 {1}", tmpSkillModel.Model.Name, e));
            }
        }
    }
}
