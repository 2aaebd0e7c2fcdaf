/*
 * Tracks one skill slot of a character in combat: its skill and level data, its cooldown and
 * stored charges, and the passive effects its level puts on the owner. Init binds the slot to a
 * character and loads the skill through ChangeID, which pulls skill and level models from
 * SkillDataManager and, via _ChangeSkilllLevel, rebuilds step timings and reapplies passive
 * effects. Update must be called each frame with elapsed seconds; it counts down cdTime, regains
 * charges and starts the next cooldown, refreshes the target check for rage skills and the cancel
 * window for somersault skills. UseSkill spends a charge and starts the cooldown, and the notifier
 * fields push each change to listeners. Clear removes the passive buffs and puts the slot back to
 * its starting values.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.SceneMgr;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameData.Charactor;
using xGameData.Skill;
using xGameData.SkillEffect;
using xGameUtility;
using xGameUtility.Helper;

using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using selneRo.Project.Assets.Scripts.DataManager;
using UnityEngine;
namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor
{
    /// <summary>
    /// Slot index 4 takes its cooldowns from the Transmission5V5 values in LevelInfoManager and is
    /// not capped by MAXCDTIME; index 2 keeps its level-table cooldown when cloned.
    /// </summary>
    public class HeroSkillModel : IDisposable, IClear
    {
        public const float MIN_CD_COROUTINE_FERENCY = 0.1f;

        /// <summary>
        /// Receives the new cooldown first and the previous one second.
        /// </summary>
        public delegate void CDChangedDelegate(float a,float b);
        private float m_cdTime = 0;
        private CDChangedDelegate m_cdChangedDelegate;
        /// <summary>
        /// Remaining cooldowns saved per skill ID for shared-CD skills; Updatecdtime keeps counting
        /// them down while another ID is active.
        /// </summary>
        private List<HeroSkillCD> m_skillcdlist = new List<HeroSkillCD>();
        /// <summary>
        /// Time left in a somersault skill's cancel window, or 0 once the window has passed; set
        /// only in Update.
        /// </summary>
        public xGameUtility.TSimpleNotifier<float> CurrRaceCDTime = new xGameUtility.TSimpleNotifier<float>(0);  
        /// <summary>
        /// Seconds accumulated by Update; within this class it is set to 0 only by Init, and it is
        /// read as time since the window opened in the somersault check.
        /// </summary>
        public float ReleasingTime;

        private SceneMgr.TActorFilterFun m_ActorFun;

        public xGameUtility.TSimpleNotifier<int> level = new xGameUtility.TSimpleNotifier<int>(0);
        public xGameUtility.TSimpleNotifier<int> MaxReleaseTime = new TSimpleNotifier<int>(1);
        /// <summary>
        /// Charges held now; UseSkill spends one and Update adds one each time the cooldown reaches
        /// 0, up to MaxReleaseTime.
        /// </summary>
        public xGameUtility.TSimpleNotifier<int> CurReleaseTime = new xGameUtility.TSimpleNotifier<int>(0);
        public xGameUtility.TSimpleNotifier<bool> IsCanUse = new xGameUtility.TSimpleNotifier<bool>(true);
        public xGameUtility.TSimpleNotifier<int> CurSkillIcon = new xGameUtility.TSimpleNotifier<int>(0);
        public xGameUtility.TSimpleNotifier<bool> IsRunning = new xGameUtility.TSimpleNotifier<bool>(false);
        public xGameUtility.TSimpleNotifier<bool> IsCanCancel = new xGameUtility.TSimpleNotifier<bool>(false);

        public int StartSkillid;
        public bool CanInterrupt = true;
        public bool CanAccelerateSkill = true;
        protected DynamicCharactor m_context;
        protected xGameUtility.TSimpleNotifier<bool> m_active = new TSimpleNotifier<bool>(false);
        protected xGameUtility.TSimpleNotifier<int> m_skillID = new TSimpleNotifier<int>(0);
        protected SkillModel m_skillModel;
        protected SkillLevel m_skillLvMode;
        protected int m_index = 0;

        /// <summary>
        /// Static scratch value shared by every instance; used only inside Update.
        /// </summary>
        protected static float m_fTemp = 0.0f;

        /// <summary>
        /// Reach used by ActorFilterFun; AroundHaveTarget sets it before each scene query.
        /// </summary>
        private float frangeTemp=0.0f;

        protected float m_fTriggerCDTime = 0;
        protected float m_TotalReleaseTime = 0;
        /// <summary>
        /// Scaled step times built by _ChangeSkilllLevel; null until a level model is loaded with a
        /// context.
        /// </summary>
        protected IList<float> m_lstStepTime;
        protected float m_fCanInterruptTime;

        /// <summary>
        /// Effect IDs and trigger IDs applied by the current level's positive effects, kept so
        /// _ClearPositiveBuffs can remove them from the owner.
        /// </summary>
        protected List<int> m_listPositiveBuff = new List<int>();
        protected List<int> m_listPositiveBuffTrigger = new List<int>();

        List<DynamicCharactor> actorList = new List<DynamicCharactor>();
        List<ObjInSceneNode> actorListnode = new List<ObjInSceneNode>();

        /// <summary>
        /// Lua state shared by all instances, loaded on first use by IsAccelerateSkill.
        /// </summary>
        static xGameLuaMgr m_state = null;
        /// <summary>
        /// Upper bound for cdTime on every slot except index 4; Clear sets it back to 100.
        /// </summary>
        float MAXCDTIME = 100f;

        public HeroSkillModel()
        {

        }

        /// <summary>
        /// Copies cooldown, level, active, running and release time from another slot. The cooldown
        /// rule depends on the source's index: for 2 a zero cooldown is replaced by the level
        /// table's CDTime in seconds (12000 gives 12), for 4 it is copied as is, and for any other
        /// index the source's own cooldown is first set to 0.5 through its setter, notifying the
        /// source's listeners, then copied. m_cdTime is written directly, so this instance's cap
        /// and listeners are bypassed.
        /// </summary>
        public void CloneAction(HeroSkillModel model)
        {           
            this.m_cdTime = model.cdTime;
            if (model.index == 2) //2868圣物技能cd需要根据cdtime百分比缩短，读表 
            {
                if (model.cdTime < float.Epsilon && model.LevelModel != null) {                                       
                    this.m_cdTime = model.LevelModel.CDTime / 1000f;
                }
            }
            else if (model.index != 4)
            {
                model.cdTime = 0.5f; //先统一写死解决卡技能问题
                this.m_cdTime = model.cdTime;
            }
            
            this.level.Value = model.level.Value;
            this.m_active.Value = model.m_active.Value;
            this.IsRunning.Value = model.IsRunning.Value;
            this.ReleasingTime = model.ReleasingTime;
        }

		/// <summary>
		/// Combines listeners into one multicast delegate; a listener added twice is called twice.
		/// </summary>
		public void AddCDChangedListener( CDChangedDelegate listener )
		{
			if( m_cdChangedDelegate == null )
			{
				m_cdChangedDelegate = listener;
			}
			else
			{
				m_cdChangedDelegate += listener;
			}
		}

		public void RemoveCDChangedListener( CDChangedDelegate listener )
		{
			if( m_cdChangedDelegate != null )
			{
				m_cdChangedDelegate -= listener;
			}
		}

        /// <summary>
        /// Writing an equal value does nothing. Otherwise the value is capped at MAXCDTIME unless
        /// index is 4, and listeners get the stored value and the old one; setting 150 on index 1
        /// stores 100 and reports (100, old).
        /// </summary>
        public float cdTime
        {
            get
            {
                return  m_cdTime;
            }
            set
            {
				if( m_cdTime == value )
				{
					return ;
				}

                float a = m_cdTime;
                if (index != 4)
                    m_cdTime = Math.Min( value, MAXCDTIME );
                else
                    m_cdTime = value;

				if( m_cdChangedDelegate != null )
				{
					m_cdChangedDelegate( m_cdTime, a );
				}
            }
        }

        public bool Active
        {
            get
            {
                return m_active.Value;
            }
        }

        public void AddActiveChangedListener(UnityEngine.Events.UnityAction<bool, bool> listener)
        {
            m_active.AddListener(listener);
        }

        public void RemoveChangedListener(UnityEngine.Events.UnityAction<bool, bool> listener)
        {
            m_active.RemoveListener(listener);
        }

        public void AddIDChangeListener(UnityEngine.Events.UnityAction<int, int> listener)
        {
            m_skillID.AddListener(listener);
        }

        public void RemoveIDChangeListener(UnityEngine.Events.UnityAction<int, int> listener)
        {
            this.m_skillID.RemoveListener(listener);
        }

        /// <summary>
        /// Binds the slot to its character. Slots with index below 3 start with no charge, others
        /// with one ready. ChangeID runs before the level listener is added, so the first level
        /// load happens inside ChangeID; if skID equals the current ID nothing is loaded. Only hero
        /// characters ask the Lua script whether the skill may be accelerated.
        /// </summary>
        public void Init(int skID, int index, DynamicCharactor context)
        {
            this.m_context = context;
            this.IsCanUse.Value = true;
            this.CurReleaseTime.Value = index < 3 ? 0: 1;
            this.ReleasingTime = 0;

            this.m_index = index;
            this.ChangeID(skID);
            this.StartSkillid = skID;
            level.AddListener(this._OnSkillLevelChanged);
            if (context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ACTORROLE_HERO) {
                CanAccelerateSkill = IsAccelerateSkill(StartSkillid);
            }
        }

        /// <summary>
        /// Resets every notifier, removes the passive buffs while m_context is still set, then
        /// drops the context. The CD delegate is nulled before cdTime is set to 0, so that reset
        /// notifies nobody; MaxReleaseTime and IsCanUse are set again after their Clear to restore
        /// their starting values.
        /// </summary>
        public void Clear()
        {
            CurrRaceCDTime.Clear();
            level.Clear();
            MaxReleaseTime.Clear();
            CurReleaseTime.Clear();
            IsCanUse.Clear();
            CurSkillIcon.Clear();
            IsRunning.Clear();
            IsCanCancel.Clear();
            CanInterrupt = true;
            CanAccelerateSkill = true;
            m_active.Clear();
            m_skillID.Clear();
            this._ClearPositiveBuffs();
            actorList.Clear();
            actorListnode.Clear();
            frangeTemp = 0f;
            MAXCDTIME = 100f;
            m_fTriggerCDTime = 0;
            m_TotalReleaseTime = 0;
            if(m_lstStepTime!=null)
                m_lstStepTime.Clear();
            m_fCanInterruptTime = 0;
			m_cdChangedDelegate = null;
            m_context = null;
            cdTime = 0;
            MaxReleaseTime.Value = 1;
            IsCanUse.Value = true;
        }

        public void Reset()
        {
            this.Clear();
        }

        public void Dispose()
        {
            this.Clear();
        }

        public int ID
        {
            get
            {
                return m_skillID.Value;
            }

            protected set
            {
                m_skillID.Value = value;
            }
        }

        public SkillModel Model
        {
            get
            {
                return m_skillModel;
            }
        }

        public SkillLevel LevelModel
        {
            get
            {
                return m_skillLvMode;
            }
        }

        public int index
        {
            get
            {
                return m_index;
            }
        }

        /// <summary>
        /// Chant time from the level table. On the PVE world map it is halved for non-assassin
        /// skills that may be accelerated and have fewer than three step times, that is fewer than
        /// five attack keys; 0 when skill or level data is missing.
        /// </summary>
        public float ChannelTime
        {
            get
            {
                if (LevelModel == null || Model == null)
                    return 0;
                if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.COMBAT_PVE_WORLD_MAP)
                {
                    if (Model.ReleaseType != SkillModelDefine.ESkillReleaseType.ASSASSIN && m_lstStepTime.Count < 3 && CanAccelerateSkill)
                        return LevelModel.ChantTime * 0.5f;
                    else
                        return LevelModel.ChantTime;
                }
                else {
                    return LevelModel.ChantTime;
                }
            }
        }

        public float TriggerCDTime
        {
            get
            {
                return m_fTriggerCDTime;
            }
        }

        public float CanInterruptTime
        {
            get
            {
                return m_fCanInterruptTime;
            }
        }

        public float TotalReleaseTime
        {
            get
            {
                return m_TotalReleaseTime;
            }
        }

        public IList<float> StepTimeRoutine
        {
            get
            {
                return m_lstStepTime;
            }
        }

        /// <summary>
        /// Advances the slot by fElpaseTime seconds; needs Init to have set m_context, since
        /// several branches read its dynamic data.
        /// </summary>
        public void Update(float fElpaseTime)
        {
            float currCDTime  = cdTime;
            // Remaining cooldown never drops below 0; 0.3 left with 0.5 elapsed gives 0.
            m_fTemp = Mathf.Max(0, cdTime - fElpaseTime);
            
            cdTime = m_fTemp;
            ReleasingTime += fElpaseTime;

            Updatecdtime(fElpaseTime);
            // At zero cooldown a charge is regained, either because the cooldown just ran out or,
            // when level data exists, on any frame while charges are below the maximum.
            if(cdTime == 0)
            {
                if(currCDTime != 0 || this.m_skillLvMode != null)
                {
                    if(CurReleaseTime.Value < MaxReleaseTime.Value)
                    {
                        CurReleaseTime.Value += 1;
                        // If charges are still short of the maximum, the next cooldown starts at
                        // once. The rate from dynamic data is a percentage: CDTime 8000 ms with
                        // rate 25 gives 8 * 0.75 = 6 seconds; slot 4 uses a Transmission5V5
                        // cooldown instead.
                        if(CurReleaseTime.Value < MaxReleaseTime.Value)
                        {
                            int m_releaseRate = 0 ;
                            m_context.DynamicData.GetValue((int)CharactorDynamicDataDefine.CDYD_SKILL_CD_INCUREASE_RATE, out m_releaseRate);
                    
                            float releaseRate = (float)m_releaseRate/100f;
                            if( this.m_skillLvMode != null )
                            {
                                if (index == 4)
                                {
                                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.COMBAT_PVE_WORLD_MAP)
                                    {
                                        cdTime = TSingleton<LevelInfoManager>.GetInstance().Transmission5V5RELAX_CD;
                                    }
                                    else
                                    {
                                        cdTime = TSingleton<LevelInfoManager>.GetInstance().Transmission5V5_CD;
                                    }
                                }
                                else {
                                    cdTime = ((float)m_skillLvMode.CDTime / 1000.0f) * (1.0f - releaseRate);
                                }
                            }
                        }
                    }
                }
            }
            // Rage skills that are learned and off cooldown are usable only while an enemy is in
            // reach.
            if (cdTime <= 0)
            {
                if(this.Model != null && level.Value >0 &&this.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.RAGE)
                { 
                    IsCanUse.Value = AroundHaveTarget();
                }
                
            }
            
            // Somersault skills keep a cancel window of RaceCDTime after use, cut to 55% for two
            // skill IDs on the PVE world map when acceleration is allowed.
            if (this.Model != null && this.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.SOMERSAULT)
            {
                int m_racerate = 0;
                m_context.DynamicData.GetValue((int)CharactorDynamicDataDefine.CDYD_SKILL_CD_INCUREASE_RATE, out m_racerate);
                float racerate = (float)m_racerate / 100f;
                if (this.m_skillLvMode != null)
                {
                    float skillraceCdtime = 1f;
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.COMBAT_PVE_WORLD_MAP && this.Model != null && this.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.SOMERSAULT)
                    {
                        if (StartSkillid == 44903 || StartSkillid == 42404)
                        {
                            if (this.CanAccelerateSkill)
                            {
                                skillraceCdtime = 0.55f;
                            }
                        }
                    }
                    float m_RcaeCDTime = ((float)m_skillLvMode.RaceCDTime / 1000f) * skillraceCdtime;
                    // The left side is the cooldown already spent. With CDTime 10000, rate 0,
                    // RaceCDTime 2000 and 9 s remaining, 1 s is spent, less than 2, so the window
                    // stays open and CurrRaceCDTime shows 2 minus ReleasingTime; once more than 2
                    // s are spent cancelling is switched off.
                    if (m_skillLvMode.CDTime / 1000f * (1f - racerate) - cdTime > m_RcaeCDTime)
                    {
                        IsCanCancel.Value = false;
                        CurrRaceCDTime.Value = 0f;
                    }
                    else
                    {
                        CurrRaceCDTime.Value = m_RcaeCDTime - ReleasingTime;


                    }
                }            
            }
        }

        /// <summary>
        /// Counts down saved cooldowns of other shared-CD IDs; the entry of the current ID is
        /// skipped because cdTime already tracks it.
        /// </summary>
        void Updatecdtime(float fElpaseTime)
        {
            for(int i = 0;i < m_skillcdlist.Count;i++)
            {
                if(m_skillcdlist[i]!= null && m_skillcdlist[i].SkillID != ID)
                {
                    m_skillcdlist[i].SkillCDT = Mathf.Max(0,m_skillcdlist[i].SkillCDT-fElpaseTime);
                }
            }
        }
        /// <summary>
        /// Scene filter for AroundHaveTarget: rejects missing, dead, own, same-team characters and
        /// role types outside the skill's enemy mask, and returns BREAK for a character within
        /// frangeTemp of this one, measured with both collider radii.
        /// </summary>
        int ActorFilterFun(ObjInSceneNode obj)
        {
            DynamicCharactor targetActor = obj.GetDynamicCharactor();
            if (targetActor == null)
                return (int)SceneMgr.EFilterFunRes.EFFR_FALSE;
            if (!targetActor.Alive.Value)
                return (int)SceneMgr.EFilterFunRes.EFFR_FALSE;

			//非自身
            if (targetActor == this.m_context)
                return (int)SceneMgr.EFilterFunRes.EFFR_FALSE;
			
			//不是自己队友
            if (targetActor.TeamID == m_context.TeamID)
                return (int)SceneMgr.EFilterFunRes.EFFR_FALSE;
			
			//存活状态
            if (!targetActor.Alive.Value)
                return (int)SceneMgr.EFilterFunRes.EFFR_FALSE;

			if (!UseHeroSkillHelper.CheckAffectRoleType(targetActor.staticData.RoleType,
				Model.EnemyTagetMask ))
				return (int)SceneMgr.EFilterFunRes.EFFR_FALSE;

            if (xGameUtility.Helper.xGameObjectUtility.DistanceInScopeWithBound(targetActor.transform.position,targetActor.colliderRaidus, m_context.transform.position,m_context.colliderRaidus, frangeTemp))
            {
                return (int)SceneMgr.EFilterFunRes.EFFR_BREAK;
            }

			return (int)SceneMgr.EFilterFunRes.EFFR_FALSE;
        }

        /// <summary>
        /// Reports whether any enemy is within the skill's reach. Reach is MaxDistance plus an
        /// extension read from dynamic data at key CDYD_SKILL_RANGE_EXT_ACC + index, stored in
        /// thousandths (1500 adds 1.5). The scene query uses a wider radius, adding the own
        /// collider radius and 2, and leaves the exact test to ActorFilterFun; LevelModel must be
        /// loaded.
        /// </summary>
        public bool AroundHaveTarget()
        {
            actorListnode.Clear();
            
            frangeTemp = 0f;
            int index = (int)CharactorDynamicDataDefine.CDYD_SKILL_RANGE_EXT_ACC + this.index;
            float rangetemp =0f;
            int rangequalExt= 0;
            if (this.index < (int)CharactorDynamicDataDefine.CDYD_SKILL_RANGE_EXT_ACC+3)
            {
                rangequalExt = 0;
                if ((m_context.DynamicData != null) && (m_context.DynamicData.GetValue(index, out rangequalExt)))
                {
                    rangetemp = (float)rangequalExt / 1000f;
                }
            }
            // Filter delegate built once and reused on later calls.
            if (m_ActorFun == null)
            {
                m_ActorFun = new SceneMgr.TActorFilterFun(this.ActorFilterFun);
            }

            frangeTemp = rangetemp + this.LevelModel.MaxDistance;
            float serachRadius = m_context.colliderRaidus + frangeTemp+2f;
            TSingleton<SceneMgr>.GetInstance().ProcessNearObj(m_context.transform.position, actorListnode, serachRadius, m_ActorFun);
            if (actorListnode.Count  > 0)
            {                
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Switching to the current ID or to an ID with no skill model leaves everything unchanged.
        /// m_skillModel is set before the level reload because _ChangeSkilllLevel reads Model;
        /// setting ID notifies ID listeners before the saved cooldown is restored.
        /// </summary>
        public void ChangeID(int TargetID)
        {
            if (ID == TargetID)
                return;

            this.m_skillModel = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(TargetID, -1);

            if (this.m_skillModel == null)
                return;
            // For shared-CD skills, the outgoing ID's remaining cooldown is saved before
            // switching, and the new ID's saved cooldown is restored after the switch. An ID seen
            // for the first time is saved with its current cooldown.
            if (this.m_skillModel.ModifySkillCDType == SkillModelDefine.EMSkillCDType.SHARE)
            {
                GetSKillCDT(ID);
            }
            _ChangeSkilllLevel(TargetID, level.Value);
            ID = TargetID;
            // An ID with no saved entry starts with cooldown 0. Both shared-CD checks read the new
            // skill's CD type.
            if (this.m_skillModel.ModifySkillCDType == SkillModelDefine.EMSkillCDType.SHARE)
            {
                SetSkillCDT(ID);
            }
        }

        //开始技能
        public void StartSkill()
        {           
            //检测技能数据
            if (this.m_skillLvMode == null)
                return;

            //检测英雄是否有效
            if (false == CharactorHelper.IsValid(m_context))
                return;

            // Opens the cancel option for somersault skills once level data and a valid owner are
            // present; nothing else changes.
            if (m_skillModel.ReleaseType == SkillModelDefine.ESkillReleaseType.SOMERSAULT)
            {
                IsCanCancel.Value = true;
            }
        }

        //使用技能
        public void UseSkill()
        {           
            //检测技能数据
            if (this.m_skillLvMode == null)
                return;

            //检测英雄是否有效
            if (false == CharactorHelper.IsValid(m_context))
                return;

            if (m_skillModel.ReleaseType == SkillModelDefine.ESkillReleaseType.SOMERSAULT)
            {
                IsCanCancel.Value = true;
            }
            int sdynData = 0;
            m_context.DynamicData.GetValue((int)CharactorDynamicDataDefine.CDYD_SKILL_CD_INCUREASE_RATE, out sdynData);
            float releaseRate = (float)sdynData / 100f;
            // A cooldown is started only if none is running, so using a stored charge during a
            // cooldown leaves it as is. Slot 4 takes one of three Transmission5V5 cooldowns by map
            // mode; others use CDTime in ms reduced by the rate percentage.
            if (cdTime == 0)
            {
                if (index == 4)
                {
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.COMBAT_PVE_GUILD_MAP9)
                    {
                        cdTime = TSingleton<LevelInfoManager>.GetInstance().Transmission5V5DLD_CD;
                    }
                    else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.COMBAT_PVE_WORLD_MAP)
                    {
                        cdTime = TSingleton<LevelInfoManager>.GetInstance().Transmission5V5RELAX_CD;
                    }
                    else {
                        cdTime = TSingleton<LevelInfoManager>.GetInstance().Transmission5V5_CD;
                    }
                }
                else {
                    cdTime = (this.m_skillLvMode.CDTime / 1000f) * (1.0f - releaseRate);
                }

            }
            // A charge is spent only if one is held; with none the count stays at 0.
            if(CurReleaseTime.Value > 0 )
            {
                CurReleaseTime.Value -= 1;
            }
            //触发技能chagne

            if (m_skillModel.ReleaseType == SkillModelDefine.ESkillReleaseType.BUFF)
            {
                // Buff skills are marked active here and turned off by CancleSkill; each change
                // reaches the active listeners.
                m_active.Value = true;
            }
        }

        //取消技能
        //REMARK: 仅用于触发性技能
        public void CancleSkill()
        {

            // Only buff skills have an active state to turn off.
            if (m_skillModel.ReleaseType == SkillModelDefine.ESkillReleaseType.BUFF)
            {
                m_active.Value = false;
            }
        }

      /// <summary>
      /// Saves the current cdTime as the remaining cooldown of skillid.
      /// </summary>
      void GetSKillCDT(int skillid)
        {
            HeroSkillCD cd =  m_skillcdlist.Find(p => { return p.SkillID == skillid; });
            if(cd == null)
            {
                HeroSkillCD newcd = new HeroSkillCD();
                newcd.SkillID = skillid;
                newcd.SkillCDT = cdTime;
                m_skillcdlist.Add(newcd);
            }
            else
            {                
                // An existing entry is updated with the current cooldown. A new entry also starts
                // with the current cooldown.
                cd.SkillCDT = cdTime;
            }
        }
        /// <summary>
        /// Restores through the cdTime setter, so the cap applies and CD listeners are notified.
        /// </summary>
        void SetSkillCDT(int skillid)
        {
            HeroSkillCD cd = m_skillcdlist.Find(p => { return p.SkillID == skillid ; });
            if (cd != null)
            {               
                cdTime = cd.SkillCDT;

            }
            else
            {
                cdTime =0;
            }
        }

        //获取相关技能
        public IList<int> GetChildSkills()
        {
            // Returns the skill model's own list of child skill IDs; a skill model must be loaded.
            return this.m_skillModel.m_listChildSkill;
        }

        /// <summary>
        /// Switches the slot back to the skill ID given to Init.
        /// </summary>
        void _OnBattleStart(System.Object sender, System.EventArgs e)
        {
            this.ChangeID(this.StartSkillid);
        }

        /// <summary>
        /// Listener added to level in Init: reloads level data for the current ID at the new level.
        /// </summary>
        protected void _OnSkillLevelChanged(int iCur, int iLast)
        {
            _ChangeSkilllLevel(this.ID, iCur);
            
        }

        /// <summary>
        /// Removes from the owner each buff and trigger recorded by the last level load; without a
        /// context the records are dropped without removal.
        /// </summary>
        protected void _ClearPositiveBuffs()
        {
            if( m_context != null )
            {
                for( int iter = 0; iter < this.m_listPositiveBuff.Count; ++iter )
                {
                    TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff( this.m_context.InstanceID, this.m_listPositiveBuff[ iter ], this.m_context.InstanceID );
                }

                for( int iter = 0; iter < this.m_listPositiveBuffTrigger.Count; ++iter )
                {
                    TSingleton<DynamicCharEventTriggerMgr>.GetInstance().RemoveTriggerFromCharactor( this.m_context.InstanceID, this.m_listPositiveBuffTrigger[ iter ] );
                }
            }
           
            this.m_listPositiveBuff.Clear();
            this.m_listPositiveBuffTrigger.Clear();
        }

        /// <summary>
        /// Loads level data for SkillID at iLevel and replaces the previous passive effects. With
        /// no level data or no context the old effects are still removed, but nothing is applied
        /// and the timings are kept.
        /// </summary>
        public void _ChangeSkilllLevel(int SkillID, int iLevel)
        {
            m_skillLvMode = TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(SkillID, iLevel);

            _ClearPositiveBuffs();

            if( this.m_skillLvMode != null && this.m_context != null )
            {
                var AttackKeys = this.m_skillLvMode.GetCommonAttackKeys();
                if (m_lstStepTime != null)
                    m_lstStepTime.Clear();
                else
                    m_lstStepTime = new List<float>();
                // Attack keys hold total time, step fractions, trigger-CD fraction and interrupt
                // fraction in that order. Keys {2, 0.25, 0.5, 0.75, 0.9} give steps 0.5 and 1.0,
                // trigger CD 1.5, then total 2 appended, interrupt time 1.8. With fewer than three
                // keys the step list stays empty and the other timings keep their old values.
                if (AttackKeys.Count > 0 && AttackKeys.Count >= 3)
                {                                                                
                    float TotalTime = AttackKeys[0];
                    // On the PVE world map, non-assassin skills with fewer than five keys that may
                    // be accelerated run at half the total time.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.COMBAT_PVE_WORLD_MAP && this.Model != null && this.Model.ReleaseType != SkillModelDefine.ESkillReleaseType.ASSASSIN
                        && AttackKeys.Count < 5 && this.CanAccelerateSkill)
                        TotalTime = AttackKeys[0] * 0.5f;

                    for (int iter = 1; iter < (AttackKeys.Count - 1); ++iter)
                    {
                        if (iter == (AttackKeys.Count - 2) && AttackKeys.Count > 1)
                        {
                            this.m_fTriggerCDTime = AttackKeys[AttackKeys.Count - 2] * TotalTime;
                        }
                        else
                        {
                            m_lstStepTime.Add(AttackKeys[iter] * TotalTime);
                        }
                    }
                    m_lstStepTime.Add(TotalTime);
                    this.m_fCanInterruptTime = AttackKeys[AttackKeys.Count - 1] * TotalTime;
                    this.m_TotalReleaseTime = TotalTime;
                }
                // Charge limit follows the level's use count.
                MaxReleaseTime.Value = this.m_skillLvMode.MaxUseTimes;
                // Each positive effect is invoked with the owner as raiser and target at its own
                // position; only effects that succeed are recorded, and for effects adding another
                // trigger with first parameter 1, the second parameter is recorded as a trigger ID
                // for later removal and FindTrigger.
                for (int iter = 0, iterMax = this.m_skillLvMode.PositiveEffectCount; iter < iterMax; ++iter)
                {
                    int nEffectID = 0;

                    if (this.m_skillLvMode.GetPositiveSkillEffect(iter, out nEffectID) && nEffectID != 0)
                    {
                        SkillEffectData effData = null;
                        if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(nEffectID, out effData))
                        {
                            SkillParam param = SkillParam.AutoCreate();
                            param.raiser = this.m_context;
                            param.listTarget.Add(this.m_context);
                            param.loc = this.m_context.transform.position;
                            param.Targetloc = param.loc;
                            if (TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(nEffectID, param))
                            {
                                if (effData.InstantType == SkillEffectDataDefine.EInstEffectType.ADD_EFFECT_FROM_OTHER_TIRGGER_ID
                                        && effData.GetParam(0) == 1)
                                {
                                    m_listPositiveBuffTrigger.Add(effData.GetParam(1));
                                }

                                m_listPositiveBuff.Add(nEffectID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells whether a trigger ID was added by the current level's positive effects.
        /// </summary>
        public bool FindTrigger(int id)
        {
            if( m_listPositiveBuffTrigger == null || m_listPositiveBuffTrigger.Count <= 0 )
            {
                return false;
            }

            return m_listPositiveBuffTrigger.Contains( id );
        }

        /// <summary>
        /// Asks the AccelerateSkill Lua package whether skillid may be accelerated; only an integer
        /// result of 1 counts. A missing Lua state or any exception gives false, and the exception
        /// is logged.
        /// </summary>
        private bool IsAccelerateSkill(int skillid) {
            if (m_state == null)
            {
                // Loading is retried on each call while it fails and kept for all instances once
                // it succeeds.
                m_state = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("AccelerateSkill", string.Empty, null, false);
            }

            if (m_state == null)
            {
                return false;
            }
            int result = 0;
            try
            {
                m_state.GetGlobal("GetAccelerateSkill");
                m_state.PushInteger(skillid);
                result = m_state.ToInteger(1);
                m_state.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Fail to get GetAccelerateSkill data : {0}", e));
            }
            return (result == 1);
        }
    }
}
