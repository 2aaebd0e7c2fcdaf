/*
 * Drives a hero's automatic skill upgrades and keeps its auto-release skills affordable during
 * combat. Each level gained is stored as a timed entry. Once the battle has started and an entry's
 * time passes m_fAutoLearnSkillTime, a Lua state chosen on attach is asked which skill indices to
 * upgrade, and each one is requested through UseHeroSkillHelper. About once a second, Update
 * cancels any active auto-release skill whose costs can no longer be paid or whose owner is dead.
 * Attaching also registers death and combat-start listeners, plus HP listeners for the main hero
 * that set team and enemy audio volume from the HP ratio; detaching removes them the same way.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameEngine.Audio;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    /// <summary>
    /// 静态英雄逻辑
    /// </summary>
    public class HeroStaticController : CharactorStaticController
    {
        /// <summary>
        /// Stays null in map modes that skip Lua setup or when loading fails, which turns automatic
        /// skill upgrades off.
        /// </summary>
        private xGameLuaMgr Levelstate; // lua虚拟机接口

        //自动加技能的时间
        private List<SkillLevelUpTime> m_fSkillLevelUpTime = new List<SkillLevelUpTime>();
        /// <summary>
        /// Seconds an entry must wait before its upgrade request; replaced on attach by the combat
        /// parameter or by 5.
        /// </summary>
        private float m_fAutoLearnSkillTime = 2f;

        // 判断某个主动技能的权限是否已经拥有
        private float m_fSkillUpdateTime = 1f;
        /// <summary>
        /// Counts down from m_fSkillUpdateTime; the cost check runs when it reaches 0 and then
        /// reloads it.
        /// </summary>
        private float m_fSkillElapseTime = 1f;
        /// <summary>
        /// Skills whose release type is eAutoRelease, filled on attach and cleared on detach.
        /// </summary>
        private List<HeroSkillModel> m_listActiveModel = new List<HeroSkillModel>();

        /// <summary>lua中需要超方法函数的名称</summary>
        private string FuncNameString = "AutoLearnSkill";

        #region 父函数
        public override void Dispose(bool bShouldRecycle)
        {
            // Passes false so the base does not recycle into its own pool; this class recycles
            // into the HeroStaticController pool below.
            base.Dispose(false);

            m_fSkillElapseTime = m_fSkillUpdateTime;
            m_fSkillLevelUpTime.Clear();
            if (bShouldRecycle)
            {
                TPoolClass<HeroStaticController>.Recycle(this);
            }
        }

        public override int Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            _UpDataLevelTime(fElpaseTime);
            // No cost checks run when there are no auto-release skills or the combat model is PVP,
            // but the level timers above still advance.
            if (m_listActiveModel.Count == 0 ||
                    TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return 0;
            }
            // With 0.4 s frames the timer goes 1, 0.6, 0.2, -0.2, so the check runs on the third
            // frame and restarts at 1 without carrying the overshoot.
            m_fSkillElapseTime -= fElpaseTime;
            if (m_fSkillElapseTime <= 0f)
            {
                m_fSkillElapseTime = m_fSkillUpdateTime;
                for (int i = 0; i < m_listActiveModel.Count; i++)
                {
                    if (!m_listActiveModel[i].Active)
                        continue;
                    // A skill with no positive first cost value, or an owner that is not alive, is
                    // cancelled at once.
                    if (m_listActiveModel[i].LevelModel.ConsumValue1 <= 0 || !Context.Alive.Value)//检测主动技能
                    {
                        UseHeroSkillHelper.RequestCancleSkill(Context, m_listActiveModel[i].ID, true);
                        {
                            continue;
                        }
                    }
                    int iNeedConsum = 0;
                    int iType = 0;
                    // Only property-type costs are checked: the stat named by ConsumType1 must be
                    // readable and at least ConsumValue1, or the skill is cancelled.
                    if (m_listActiveModel[i].LevelModel.ConsumClass1 ==
                            SkillModelDefine.ConsumClassType.PROPERTY)
                    {
                        iNeedConsum = m_listActiveModel[i].LevelModel.ConsumValue1;
                        iType = m_listActiveModel[i].LevelModel.ConsumType1;
                        int consumNum = 0;
                        if (!Context.DynamicData.GetValue(iType, out consumNum))
                        {
                            UseHeroSkillHelper.RequestCancleSkill(Context, m_listActiveModel[i].ID, true);
                            continue;
                        }
                        if (consumNum < iNeedConsum)
                        {
                            UseHeroSkillHelper.RequestCancleSkill(Context, m_listActiveModel[i].ID, true);
                            continue;
                        }
                    }
                    int iNeedConsum2 = 0;
                    int iType2 = 0;
                    // The second cost is checked the same way, but only when it is positive and
                    // property-type.
                    if (m_listActiveModel[i].LevelModel.ConsumValue2 > 0 &&
                            m_listActiveModel[i].LevelModel.ConsumClass2 ==
                            SkillModelDefine.ConsumClassType.PROPERTY)
                    {
                        iNeedConsum2 = m_listActiveModel[i].LevelModel.ConsumValue2;
                        iType2 = m_listActiveModel[i].LevelModel.ConsumType2;
                        int consumNum2 = 0;
                        if (!Context.DynamicData.GetValue(iType2, out consumNum2))
                        {
                            UseHeroSkillHelper.RequestCancleSkill(Context, m_listActiveModel[i].ID, true);
                            continue;
                        }
                        if (consumNum2 < iNeedConsum2)
                        {
                            UseHeroSkillHelper.RequestCancleSkill(Context, m_listActiveModel[i].ID, true);
                            continue;
                        }
                    }
                }
            }

            return 0;
        }

        protected override void _OnSetContext(DynamicCharactor context)
        {
            base._OnSetContext(context);
            IList<HeroSkillModel> skillModelList = context.GetSkillModelList();
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD,
                    _OnDeadEvent);

            //实例化Lua环境
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.PVP &&
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.RESIST &&
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.MONKEY &&
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.ARENA &&
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.CHALLENGE)
            {
                // Reached only outside PVP, RESIST, MONKEY, ARENA and CHALLENGE map modes; a
                // role-specific package is tried first and the Common package is the fallback.
                try
                {
                    string stateName = string.Format("HeroAutoLearnSkill/{0}", Context.staticData.RoleID);
                    Levelstate = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(stateName);
                    if (Levelstate == null)
                    {
                        Levelstate = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(
                                "HeroAutoLearnSkill/Common");
                    }
                }
                catch
                {
                    // Any exception is only logged, leaving Levelstate as it was.
                    DevDebug.LogError(string.Format("Fail to find default ai lua"));
                }
            }

            int iAutoLearnSkillTime = 0;
            // The parameter is in milliseconds, so 2500 gives 2.5 seconds; without it the wait is
            // 5 seconds.
            if (!TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(
                GlobalDefine.LUA_PARAM_AUTOLEARNSKILL_TIME, out iAutoLearnSkillTime))
            {
                m_fAutoLearnSkillTime = 5f;
            }
            else
            {
                m_fAutoLearnSkillTime = iAutoLearnSkillTime / 1000f;
            }

            for (int i = 0; i < skillModelList.Count; i++)
            {
                if (skillModelList[i].Model != null &&
                        skillModelList[i].Model.ReleaseType ==
                        SkillModelDefine.ESkillReleaseType.eAutoRelease)
                {
                    m_listActiveModel.Add(skillModelList[i]);
                }
            }

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(
                LevelEventDefine.ELE_COMBAT_START,
                _OnBattleStart);

            //监听血量变化
            int mainID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            // A negative main hero ID falls back to the active hero ID; only that hero gets the HP
            // listeners, and detaching derives the ID the same way to remove them.
            if (mainID < 0)
                mainID = TSingleton<CombatDataRemoteManager>.GetInstance().GetActiveHeroID();
            if (context.InstanceID == mainID)
            {
                Context.DynamicData.AddDataChangeListener((int) CharactorDataDefine.EACTORDATA.HP,
                    updateBlood);
                Context.DynamicData.AddDataChangeListener(
                    (int) CharactorDataDefine.EACTORDATA.BASE_HP,
                    updateBlood);
            }
        }

        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(
                LevelEventDefine.ELE_ACTOR_DEAD,
                _OnDeadEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(
                LevelEventDefine.ELE_COMBAT_START,
                _OnBattleStart);

            base._OnRemoveContext(context);
            // The auto-release skills and the Lua state belong to the old character, so both are
            // dropped here.
            m_listActiveModel.Clear();
            Levelstate = null;
            int mainID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            if (mainID < 0)
                mainID = TSingleton<CombatDataRemoteManager>.GetInstance().GetActiveHeroID();
            if (context.InstanceID == mainID)
            {
                Context.DynamicData.RemoveDataChangeListener(
                    (int) CharactorDataDefine.EACTORDATA.HP, updateBlood);
                Context.DynamicData.RemoveDataChangeListener(
                    (int) CharactorDataDefine.EACTORDATA.BASE_HP, updateBlood);
            }
        }

        protected override void _OnLevelChanged(int curValue, int lastValue)
        {
            base._OnLevelChanged(curValue, lastValue);
            if (curValue == lastValue)
            {
                return;
            }
            // Stores one entry per level gained: going from 3 to 6 stores levels 4, 5 and 6, and a
            // drop in level stores nothing.
            while (lastValue < curValue)
            {
                lastValue++;
                _StoreSkillUpTime(lastValue);
            }
        }

        /// <summary>
        /// 储存升级技能的时间
        /// </summary>
        /// <param name="curValue">当前等级</param>
        private void _StoreSkillUpTime(int curValue)
        {
            if (m_fSkillLevelUpTime == null)
            {
                return;
            }
            // Entries are keyed by the level kept in Pskillid; an existing entry is restarted at 0
            // and re-armed instead of being duplicated.
            for (int i = 0; i < m_fSkillLevelUpTime.Count; i++)
            {
                if (m_fSkillLevelUpTime[i].Pskillid == curValue)
                {
                    m_fSkillLevelUpTime[i].Pskilltime = 0f;
                    m_fSkillLevelUpTime[i].Pstate = true;
                    return;
                }
            }
            // First time this level is seen: add an armed entry with zero elapsed time.
            m_fSkillLevelUpTime.Add(new SkillLevelUpTime(curValue, 0, true));
        }
        #endregion
        #region 逻辑函数
        /// <summary>
        /// 英雄升级时请求技能升级
        /// </summary>
        /// <param name="curValue"></param>
        private void _RequestSkillLevelUp(int curValue)
        {
            // No upgrades happen without a Lua state, a valid character and the IsAutoLearnSkill
            // setting.
            if (Levelstate == null || !CharactorHelper.IsValid(Context))
            {
                return;
            }
            //如果没有开启自动学习接口不起作用
            if (!DefaultSettingDefine.IsAutoLearnSkill)
            {
                return;
            }
            // Pushes the global named by FuncNameString, then the role ID, the new level and the
            // levels of skills 0 to 2.
            Levelstate.GetGlobal(FuncNameString);
            Levelstate.PushInteger(Context.staticData.RoleID);
            Levelstate.PushInteger(curValue);

            Levelstate.PushInteger(_GetSkillLevel(0, Context));
            Levelstate.PushInteger(_GetSkillLevel(1, Context));
            Levelstate.PushInteger(_GetSkillLevel(2, Context));

            string strResult = string.Empty;
            // Reads the string at stack index 1; a non-empty result is a '|'-separated list of
            // skill indices, so "0|2" upgrades skills 0 and 2, and a piece that is not an integer
            // makes int.Parse throw.
            strResult = Levelstate.ToString(1);
            if (strResult != string.Empty)
            {
                string[] arrayID = strResult.Split('|');
                for (int i = 0; i < arrayID.Length; i++)
                {
                    _SkillLevelUp(int.Parse(arrayID[i]));
                }
            }
            Levelstate.Pop(1);
        }

        /// <summary>
        ///有序号的读取法术的等级
        /// </summary>
        /// <param name="index"></param>
        /// <param name="actor"></param>
        /// <returns></returns>
        private int _GetSkillLevel(int index, DynamicCharactor actor)
        {
            // Returns 0 for an invalid actor, a missing skill at that index or a null level, so
            // Lua gets a number in every case.
            if (!CharactorHelper.IsValid(actor))
            {
                return 0;
            }

            HeroSkillModel currentModel = actor.GetSkillModelByIndex(index);
            if (currentModel == null)
            {
                return 0;
            }
            if (currentModel.level == null)
            {
                return 0;
            }
            return currentModel.level.Value;
        }

        /// <summary>
        /// 升级对应索引的技能
        /// </summary>
        /// <param name="index"></param>
        private void _SkillLevelUp(int index)
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            HeroSkillModel heroSkill = Context.GetSkillModelByIndex(index);
            if (heroSkill == null)
            {
                return;
            }
            // Indices with no skill are skipped; a found skill is upgraded through a request by
            // its ID.
            UseHeroSkillHelper.RequestLevelSkill(heroSkill.ID, Context);
        }

        private void _UpDataLevelTime(float fElpaseTime)
        {
            // Level timers do not advance before the battle starts, so levels gained earlier wait
            // until then.
            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
            {
                return;
            }

            for (int i = 0; i < m_fSkillLevelUpTime.Count; i++)
            {
                if (m_fSkillLevelUpTime[i] == null)
                {
                    continue;
                }
                if (!m_fSkillLevelUpTime[i].Pstate)
                {
                    continue;
                }
                m_fSkillLevelUpTime[i].AddTime(fElpaseTime);
                // Once the accumulated time passes the wait, the request fires and Pstate is
                // cleared, so each entry fires once until _StoreSkillUpTime re-arms it.
                if (m_fSkillLevelUpTime[i].Pskilltime > m_fAutoLearnSkillTime)
                {
                    _RequestSkillLevelUp(m_fSkillLevelUpTime[i].Pskillid);
                    m_fSkillLevelUpTime[i].Pstate = false;
                }
            }
        }

        private void _OnDeadEvent(object actor, EventArgs e)
        {
            // Both the sender and the args must have the expected types; a wrong args type is
            // logged.
            DynamicCharactor dynamicCharactor = actor as DynamicCharactor;
            if (dynamicCharactor == null)
            {
                return;
            }
            DeadEventArgs deadEventArgs = e as DeadEventArgs;
            if (deadEventArgs == null)
            {
                DevDebug.LogError("ActorDead event failed param error!");
                return;
            }

            // Only a kill made by this controller's character counts; deaths caused by others are
            // ignored.
            if (Context == null || Context.InstanceID != deadEventArgs.iAttackActorID)
            {
                return;
            }

            // The counter slot is KILL_NUM_LV1 offset by the victim's RoleType, so a victim of
            // RoleType 2 increments KILL_NUM_LV1 + 2.
            Context.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.EACTORDATA.KILL_NUM_LV1 + (int)dynamicCharactor.staticData.RoleType, 
                new TCalulatorI1(delegate(int killnum)
                                                                       {
                                                                           return killnum + 1;
                                                                       }));
        }

        private void _OnBattleStart(object sender, EventArgs e)
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }
        }
        #endregion

        protected override void updateBlood(int cur, int last)
        {
            // Only the main hero's HP changes the audio mix.
            if (Context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }
            // Sets the audio team to this hero's team before the volumes are chosen.
            TSingleton<AudioController>.GetInstance().TeamId = Context.TeamID;

            int iCur;
            if (!Context.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.HP, out iCur))
            {
                return;
            }

            int iBase;
            if (!Context.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.BASE_HP, out iBase))
            {
                return;
            }
            // A base HP of 0 or less is treated as 1 so the ratio never divides by zero.
            if (iBase <= 0)
            {
                iBase = 1;
            }

            float fRate = 1f * iCur / iBase;

            // At 20% HP or less team volume drops to 0.5, so 150 of 1000 HP gives 0.15 and lowers
            // it; above that both volumes are 1.
            if (fRate<=0.2f)
            {
                TSingleton<AudioController>.GetInstance().TeamVolume = 0.5f;
                TSingleton<AudioController>.GetInstance().EnemyVolume = 1f;

            }
            else
            {
                TSingleton<AudioController>.GetInstance().TeamVolume = 1f;
                TSingleton<AudioController>.GetInstance().EnemyVolume = 1f;
            } 
        }

    }
}
