/*
 * Drives a character's level-based statistics: it tops up HP, MP, XP and experience from regen
 * properties on a timer, turns experience gains into level-ups, reloads per-level combat data when
 * the level changes or the character revives, and grants XP, fog-of-war exposure and damage-shield
 * healing from attack and damage events. Assigning Context is the entry point: the setter detaches
 * listeners from the previous character and, through _OnSetContext, loads the starting level data
 * and registers listeners on the new one. From then on DynamicData change listeners route level
 * and experience changes into _OnLevelChanged and _OnExpChanged, while Update advances the regen
 * timer. Dispose clears Context and can return the instance to its pool.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;


using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor.ConcreteCharactor;
using DynamicCharactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;
using DynamicCharactorCombatData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.DataManager.Item;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
	/// <summary>
	/// Pooled through TPoolClass; one instance serves one DynamicCharactor at a time, held in
	/// m_context, and every callback below reads that character.
	/// </summary>
	public class CharactorStaticController : TPoolClass<CharactorStaticController>, 
		IClear,
		IDisposable2,
		IController<DynamicCharactor>
	{
		/// <summary>
		/// Regen tick interval, compared with the time accumulated in m_fUpdateElpase, in the same
		/// units as the elapsed time passed to Update.
		/// </summary>
		private const float m_cfUpdateDuration = 5f;
		
		/// <summary>
		/// Regen delegates handed to ModifyCurrentValue; they are created on the first tick and
		/// reused, so no new delegate is built on every tick.
		/// </summary>
		private TCalulatorI1 m_calHp;
		private TCalulatorI1 m_calMp;
		private TCalulatorI1 m_calXp;
		private TCalulatorI1 m_calExp;

		private DynamicCharactor m_context;
		/// <summary>
		/// Time accumulated since the last regen tick; zeroed after each tick and by Clear.
		/// </summary>
		private float m_fUpdateElpase;
		
		public bool Enable { get; set; }
		
		#region 存取Binary
		public void Save(BinaryWriter bw)
		{
		}

		public bool Load(BinaryReader br)
		{
			return true;
		}
		#endregion
		
		#region Context
		/// <summary>
		/// Order matters in the setter: the old character's listeners are removed while m_context
		/// still points at it, and the new one is stored before _OnSetContext runs, so overrides
		/// see Context as the new character. Assigning null only detaches; assigning the same
		/// character detaches and re-attaches it.
		/// </summary>
		public DynamicCharactor Context
		{
			get
			{
				return m_context;
			}
			set
			{
				if (m_context != null)
				{
					_OnRemoveContext(m_context);
				}
				
				m_context = value;
				
				if (m_context != null)
				{
					_OnSetContext(m_context);
				}
			}
		}
		#endregion

		/// <summary>
		/// Each Cal* method maps a stat's current value to its next value by adding the matching
		/// regen property from DynamicData, e.g. HP 120 with regen 8 becomes 128.
		/// </summary>
		private int CalHp(int currentValue)
		{
			int regen = 0;
			m_context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_REPRODUCETION_HP, out regen);
			return currentValue + regen;
		}
		
		private int CalMp(int currentValue)
		{
			int regen = 0;
			m_context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_REPRODUCETION_MP, out regen);
			return currentValue + regen;
		}
		
		private int CalXp(int currentValue)
		{
			int regen = 0;
			m_context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_REPRODUCETION_XP, out regen);
			return currentValue + regen;
		}
		
		/// <summary>
		/// Experience also adds the per-level ExpRegen from CombateData: 40 current, ExpRegen 5 and
		/// a regen property of 2 give 47.
		/// </summary>
		private int CalExp(int currentValue)
		{
			int regen = 0;
			m_context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_REPRODUCETION_EXP, out regen);
			return currentValue + m_context.CombateData.ExpRegen + regen;
		}

		#region IController<T>
		/// <summary>
		/// Ticks only once the accumulated time strictly exceeds the interval; the counter is then
		/// zeroed rather than reduced, so with steps of 3 the total reaches 6, ticks, and the extra
		/// 1 is dropped. A dead character, or one without combat data, still uses up the tick but
		/// gains nothing. Always returns 0.
		/// </summary>
		public virtual int Update(float fElpaseTime)
		{
			m_fUpdateElpase += fElpaseTime;
			if (m_fUpdateElpase > m_cfUpdateDuration)
			{
				if (m_calHp == null)
				{
					m_calHp = CalHp;
				}
				if (m_calMp == null)
				{
					m_calMp = CalMp;
				}
				if (m_calXp == null)
				{
					m_calXp = CalXp;
				}
				if (m_calExp == null)
				{
					m_calExp = CalExp;
				}

				if(m_context != null && m_context.CombateData != null && m_context.Alive.Value)
				{
					m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_HP, m_calHp);
					m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_MP, m_calMp);
                    //只在 PVE 模式下生效, 玩家的 XP 回复
                    if(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
					    m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_XP, m_calXp);
					// EDPD_EXPVALUE is the property _OnExpChanged listens to, so experience regen
					// can feed level-ups.
					m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_EXPVALUE, m_calExp);
				}
				
				m_fUpdateElpase = 0f;
			}
			return 0;
		}
		
		public virtual int FixedUpdate(float fElpaseTime)
		{
			return 1;
		}
		
		public void onCVisible(bool bCVisible)
		{
			
		}
		
		/// <summary>
		/// Sets the level to 1 through the int overload of ModifyCurrentValue instead of a
		/// delegate; m_context must already be set.
		/// </summary>
		public void Reset()
		{
			m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_LEVEL, 1);
		}
		
		/// <summary>
		/// Clearing Context first detaches every listener this class added, so a recycled instance
		/// holds no subscriptions; subclasses pass false here and recycle into their own pool.
		/// </summary>
		public virtual void Dispose(bool bShouldRecycle)
		{
			Context = null;
			if(bShouldRecycle)
			{
				Recycle(this);
			}
		}
		#endregion

		#region IClear
		/// <summary>
		/// Resets only the regen timer; the context and cached delegates are kept.
		/// </summary>
		public void Clear()
		{
			m_fUpdateElpase = 0.0f;
		}
		#endregion

		#region Callback
		/// <summary>
		/// Level data is re-applied before skill points are awarded, so CombateData.SkillPoint is
		/// the new level's value, and validity is checked again after _SetLevelModel returns. Going
		/// from level 3 to 5 with SkillPoint 2 adds 4; a level drop makes the product negative and
		/// removes points. Only the character whose OwnerID equals its InstanceID then requests its
		/// positive skill for the new level.
		/// </summary>
		protected virtual void _OnLevelChanged(int iCur, int iLast)
		{
			if ( !CharactorHelper.IsValid( Context ) )
				return;

			_SetLevelModel(iCur);
            if (!CharactorHelper.IsValid(Context)) 
				return;

            if (Context.CombateData == null)
                return;

			Context.SkillPoint.Value += Context.CombateData.SkillPoint * (iCur - iLast);

			//主角技能
            if (Context.OwnerID == Context.InstanceID)
                UseHeroSkillHelper.RequestLevelSkill(Context.staticData.PositiveSkill, Context);
        }
		
		/// <summary>
		/// Converts experience into level-ups. In PVE the level is raised while current experience
		/// is at least CombateData.EXP, at most 10 times per call; the threshold is re-read on
		/// every pass, so the loop stops once a level change has installed data with a higher EXP,
		/// and if the threshold stays the same the level rises 10 times. A negative EXP threshold
		/// disables levelling entirely.
		/// </summary>
		protected void _OnExpChanged(int iCur, int iLast)
		{
			if (m_context.CombateData == null)
				return;

			if (m_context.CombateData.EXP < 0)
				return;
			
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                const int iMaxTimes = 10;
                int cnt = 0;
                while (iCur >= m_context.CombateData.EXP && cnt < iMaxTimes)
                {
                    ++cnt;
                    m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_LEVEL, (currentValue) =>
                    {
                        return ++currentValue;
                    });
                }
            }
            //聯機升階
            if (TSingleton<NearFieldManager>.GetInstance().IsConnected() && iCur >= m_context.CombateData.EXP)
                m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_LEVEL, (currentValue) =>
                {
                    return ++currentValue;
                });
        }
		
		/// <summary>
		/// Chooses combat data for iLevel. Without a combat hero entry for this team and role, only
		/// the hero's level weapon table is tried; with one, the data tied to the character's
		/// weapon is tried first and the hero level weapon table is the fallback. If neither lookup
		/// succeeds it returns false and leaves CombateData unchanged.
		/// </summary>
		protected bool _SetLevelModel(int iLevel, bool bResetCurrent = false)
		{
			//英雄使用武器等级
			CombatCharInfo tCombatCharInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(
				m_context.TeamID, m_context.staticData.RoleID);

			DynamicCharactorCombatData pCombatData = null;

			if (tCombatCharInfo == null || tCombatCharInfo.combatHero == null)
			{
				if (TSingleton<ActorLevelDataManager>.GetInstance().GetData(
						WeaponHelper.GetHeroLevelWeaponID(m_context.staticData.RoleID), iLevel, ref pCombatData) == false)
					return false;
			}
			else
			{
				if (TSingleton<ActorLevelDataManager>.GetInstance().GetDataByWeaponID(m_context, iLevel, ref pCombatData)
				    == false
				    && TSingleton<ActorLevelDataManager>.GetInstance().GetData(
					    WeaponHelper.GetHeroLevelWeaponID(m_context.staticData.RoleID), iLevel, ref pCombatData) == false)
					return false;
			}
			
			// From here every character has the new data; bResetCurrent also applies its Scale
			// uniformly to the transform.
			m_context.CombateData = pCombatData;
			
			if(bResetCurrent)
			{
				float fScale = m_context.CombateData.Scale;
				m_context.transform.localScale = new Vector3(fScale, fScale, fScale);
			}
			
			// The false returned here comes after CombateData has already been replaced, so a
			// false result does not always mean the lookup failed.
			if (m_context.OwnerID != m_context.InstanceID)
			{
				//如果不是主角，不会有任何技能加成，也就不会有任何属性变化，更不会有血量补充，返回
				return false;
			}
			
			// The bonus is computed before ResetActorDataByCombatData runs, so it reads current
			// and maximum HP as they stood before that call; passing iLevel - 1 compares the new
			// HPLimit with the previous level's.
			int AddHp = GetAddHpValue(iLevel - 1, pCombatData.HPLimit);

			bool bRet = DynamicCharactorDataHelper.ResetActorDataByCombatData(m_context.CombateData, m_context.DynamicData,
				bResetCurrent,m_context.staticData.RoleType);

			//更新英雄当前血量值
			m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_HP, (icurvalue)=>
			{
				// The bonus is added on top of whatever current HP the reset left.
				return icurvalue + AddHp;
			});

			return bRet;
		}
		
		/// <summary>
		/// Restores HP in proportion to missing health: rate is current HP over final max HP, and
		/// the result is (1 - rate) times the rise from iLevel's HPLimit to curmaxvalue. Example:
		/// 300 of 500 HP gives rate 0.6; moving from HPLimit 500 to 700 adds 0.4 * 200 = 80. PVP
		/// and failed lookups give 0, and the int cast truncates toward zero.
		/// </summary>
		protected int GetAddHpValue(int iLevel, int curmaxvalue)
		{

			if(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
			{
				return 0;
			}
			
			
			CombatCharInfo tCombatCharInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(
				m_context.TeamID, m_context.staticData.RoleID);

			DynamicCharactorCombatData pCombatData = null;

			if (tCombatCharInfo == null || tCombatCharInfo.combatHero == null)
			{
				if (TSingleton<ActorLevelDataManager>.GetInstance().GetData(
					    WeaponHelper.GetHeroLevelWeaponID(m_context.staticData.RoleID), iLevel, ref pCombatData) == false)
					return 0;
			}
			else
			{
				if (TSingleton<ActorLevelDataManager>.GetInstance().GetDataByWeaponID(m_context, iLevel,
					    ref pCombatData) == false
				    && TSingleton<ActorLevelDataManager>.GetInstance().GetData(
					    WeaponHelper.GetHeroLevelWeaponID(m_context.staticData.RoleID), iLevel, ref pCombatData) == false)
					return 0;
			}

			int curvalue;
			m_context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_HP, out curvalue);

			int lastmaxvalue;
			m_context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_FINAL_MAX_HP, out lastmaxvalue);

			float rate = (float) curvalue / lastmaxvalue;

			return (int) ((1.0f - rate) * (curmaxvalue - pCombatData.HPLimit));
		}
		
		/// <summary>
		/// Only level 0 or 1 is expected when a character is attached; any other value is logged
		/// but still used. The initial load is a direct _SetLevelModel call with bResetCurrent,
		/// made before the level and experience listeners are registered, so it does not pass
		/// through _OnLevelChanged and grants no skill points.
		/// </summary>
		protected virtual void _OnSetContext(DynamicCharactor context)
		{
			int iCurLevel = 1;

			context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_LEVEL, out iCurLevel);

			if (iCurLevel < 0 || iCurLevel > 1)
			{
				DevDebug.LogError( "(iCurLevel < 0 || iCurLevel > 1)" );
			}
			
			_SetLevelModel(iCurLevel, true);

			if(context.DynamicData != null)
			{
				context.DynamicData.AddDataChangeListener((int)CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_LEVEL, _OnLevelChanged);
				context.DynamicData.AddDataChangeListener((int)CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_EXPVALUE, _OnExpChanged);
			}
			
			//设置隐身状态
			if(Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HEAD)
			{
				// A HEAD character in PVEHEAD map mode has its invisible state set to false when
				// attached.
				if(TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.PVEHEAD)
				{
					Context.SetState(EActorStateCategory.EASC_INVISIBLE, false);
				}
			}
			
			// The Alive listener drives the revival path in _OnAliveChanged and is removed again
			// in _OnRemoveContext.
			context.Alive.AddListener(_OnAliveChanged);
		}
		
		/// <summary>
		/// Must mirror _OnSetContext: every listener added there is removed here, otherwise a
		/// pooled controller would keep receiving the old character's changes.
		/// </summary>
		protected virtual void _OnRemoveContext(DynamicCharactor context)
		{
			//角色移除的时候，移除属性监听事件
			if(context.DynamicData != null)
			{
				context.DynamicData.RemoveDataChangeListener((int)CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_LEVEL, _OnLevelChanged);
				context.DynamicData.RemoveDataChangeListener((int)CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_EXPVALUE, _OnExpChanged);
			}
			
			context.Alive.RemoveListener(_OnAliveChanged);
		}

		/// <summary>
		/// Grants AttackXP only when the sender is the context character and the event carries a
		/// DamageInfo; events from any other character are ignored.
		/// </summary>
		public void _OnAttack(object sender, EventArgs e)
		{
			DynamicCharactor dynamicCharactor = sender as DynamicCharactor;

			if (dynamicCharactor == null 
				|| dynamicCharactor != m_context
				|| m_context == null)
				return;

			if (m_context.CombateData == null)
				return;

			DamageInfo tDamgeInfo = e as DamageInfo;

			if (tDamgeInfo == null)
				return;

			m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_XP, (iCurrentVale) =>
			{
				return iCurrentVale + m_context.CombateData.AttackXP;
			});
			
		}

		/// <summary>
		/// Handles damage taken by the context character: adds AttackedXP, applies fog-of-war
		/// exposure in both directions and, for damage-shield effects, heals the attacker. Events
		/// whose sender is not the context, or that carry no DamageInfo, are ignored.
		/// </summary>
		public void _OnDamage(object sender, EventArgs e)
		{
			DynamicCharactor dynamicCharactor = sender as DynamicCharactor;
			
			if (dynamicCharactor == null 
			    || dynamicCharactor != m_context
			    || m_context == null)
				return;
			
			if (m_context.CombateData == null)
				return;
			
			DamageInfo tDamgeInfo = e as DamageInfo;
			
			if (tDamgeInfo == null)
				return;
			
			m_context.DynamicData.ModifyCurrentValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_XP, (iCurrentVale) =>
			{
				return iCurrentVale + m_context.CombateData.AttackedXP;
			});
			
			//头显迷雾处理
			if (TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
			{
				//如果受击方为玩家方，则强制攻击方暴露
				if(dynamicCharactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
				{
					DynamicCharactor ComeFromActor = DynamicCharactorMgr.GetInstance().FindCharactor(tDamgeInfo.iAttackID);

					if(ComeFromActor != null)
					{
                        // The attacker is exposed when it is a POI, belongs to neither the enemy
                        // nor the player team, or is an NPC on the enemy team; other enemy
                        // attackers stay hidden.
                        if (ComeFromActor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.POI ||
                            (ComeFromActor.TeamID != TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID
                             && ComeFromActor.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID) ||
                            (ComeFromActor.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID
                             && ComeFromActor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.NPC
                            )
                           )
                        {
                            ComeFromActor.ExposeTime.Value = TSingleton<LevelInfoManager>.GetInstance().ExposeTime;
                        }
					}
				}
			}
			
			// Damage with no skill-effect source stops here, after XP and attacker exposure have
			// been handled.
			if(tDamgeInfo.iSourceID == 0) return;
			
			SkillEffectData tSkillEffectData = null;
			
			if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(tDamgeInfo.iSourceID, out tSkillEffectData) == false)
			{
				DevDebug.LogWarning(string.Format( "Fail to find skill effect data : {0}" , tDamgeInfo.iSourceID));
				return;
			}
			
			//敌方被我方的效果，暴露敌方
			if (TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
			{
				// The victim itself is exposed only when it is on the enemy team, the attacker is
				// on the player team and the effect has a positive ExposeTime.
				if(dynamicCharactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID)
				{
					DynamicCharactor ComeFromActor = DynamicCharactorMgr.GetInstance().FindCharactor(tDamgeInfo.iAttackID);
					
					if(ComeFromActor != null)
					{
						if(ComeFromActor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
						{
							if (tSkillEffectData.ExposeTime > 0)
							{
								dynamicCharactor.ExposeTime.Value = tSkillEffectData.ExposeTime;
							}
						}
					}
				}
			}
			
			// Either the instant type or the buff type marks a damage shield, and the attacker,
			// not the victim, is the one healed.
			if (tSkillEffectData.InstantType == SkillEffectDataDefine.EInstEffectType.EF_DAMAGE_SHIELD
			    || tSkillEffectData.BuffType == SkillEffectDataDefine.EBuffEffectType.DAMAGESHIELD)
			{
				DynamicCharactor dynamicCharactorAttack = DynamicCharactorMgr.GetInstance().FindCharactor(tDamgeInfo.iAttackID);
					
				if(dynamicCharactorAttack == null)
				{
					DevDebug.LogWarning("Fail to find actor " + tDamgeInfo.iAttackID);
					return;
				}
				
				int iParam = tSkillEffectData.GetParam(3);

				// Parameter 3 is treated as a percentage of the damage with integer division: 250
				// damage at 20 gives 50, and 7 damage at 30 gives 2.
				int damage = tDamgeInfo.iDamage*iParam/100;

				HealParam param = new HealParam();
				param.raiser = dynamicCharactorAttack;
				param.healTarget = dynamicCharactorAttack;
				param.sourcetype = dynamicCharactorAttack.staticData.RoleType;
				param.healType = HealParam.HealType.HP;
				param.healMethod = HealParam.HealMethod.FIX_VALUE;
				param.healValue = damage;
				// No upper cap is applied, so the damage share alone sets the heal.
				param.healMaxValue = int.MaxValue;
				param.skillEffectId = tSkillEffectData.ID;
				
				TSingleton<CombatStrategy>.GetInstance().RequestHeal(param);
			}
		}
		#endregion
		
		/// <summary>
		/// Only a false-to-true change, a revival, reloads level data with bResetCurrent, which
		/// reapplies scale and stats; for the main hero a camera focus event follows. A death does
		/// nothing here.
		/// </summary>
		protected void _OnAliveChanged( bool bCur, bool bLast )
		{
			if(bCur && !bLast)
			{
				int iCurLevel = 1;

				m_context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_LEVEL, out iCurLevel);

				_SetLevelModel(iCurLevel, true);
				
				if(m_context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() )
				{
					TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR,
						m_context, null);
				}
			}
		}
		
		
		protected virtual void updateBlood(int cur,int last)
		{
			
		}


	}
}
