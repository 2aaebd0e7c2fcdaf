/*
 * Chooses the current enemy for a character, searching at most once per 0.2 s cooldown. When the
 * character is alive and its CHANGETARGET state is true, Update gathers living, selectable actors
 * of other teams within sight range, scores each through a Lua function and switches to the
 * highest score. A taunt event for this character overrides the cooldown: it forces the taunting
 * actor as the enemy and holds it for the taunt's duration. A taunt with m_Mode false zeroes the
 * cooldown instead. Init subscribes the taunt listener, and Dispose removes it.
 */
using UnityEngine;
using System;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using xGameEngine.Charactor;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using System.IO;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    public class DynamicCharactorTargetController : TPoolClass<DynamicCharactorTargetController>, IController<DynamicCharactor>
    {
        /// <summary>
        /// Seconds between target searches. The cooldown returns to this value after each search
        /// and on Dispose.
        /// </summary>
        const float DEFALUT_CD_TIME = 0.2f;
        /// <summary>
        /// Scores are filled in targeList order, so m_socreList[i] belongs to targeList[i]. The
        /// list is cleared after each search.
        /// </summary>
        private List<int> m_socreList = new List<int>();
        private float m_fCDTime = DEFALUT_CD_TIME;
        /// <summary>
        /// Candidates from the latest search, cleared at the start of each one.
        /// </summary>
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        public DynamicCharactorTargetController()
            : base()
        {
        }

        public static DynamicCharactorTargetController AutoCreate(bool bInit)
        {
            DynamicCharactorTargetController pInstance = DynamicCharactorTargetController.AutoCreate();
            // Init adds the taunt listener on every pooled reuse, balanced by the removal in
            // Dispose.
            pInstance.Init();
            return pInstance;
        }

        public void Save(BinaryWriter bw)
        {

        }

        public bool Load(BinaryReader br)
        {
            return true;
        }
        public void Init()
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_EVENT_TAUNT_BUFF, _OnTauntEffect);
        }
        public DynamicCharactor Context
        {
            get;
            set;
        }
        public int Update(float fElpaseTime)
        {
			// Context must be set once the cooldown expires, since it is read without a null
			// check. The cooldown restarts before the alive and state checks, so a dead or locked
			// character is retried only after another 0.2 s.
			m_fCDTime -= fElpaseTime;
			if(m_fCDTime > 0)
			{
				return 0;
			}
			
            m_fCDTime = DEFALUT_CD_TIME;
            if (!Context.Alive.Value)
            {
                return 0;
            }
            bool bCanChange = false;
            Context.GetState((int)JSONCSPSTATE.JSONCSPSTATE_CHANGETARGET, out bCanChange);// bypass行为控制是否能够AI在搜索时不进行目标转换
            if (!bCanChange)
            {
                return 0;
            }
            targeList.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
            {
                // Actors on this character's team, or on the ELFT_ALL team, are never candidates.
                if (actor.TeamID == Context.TeamID || actor.TeamID == (int)eLevelFightTeam.ELFT_ALL)
                {//先过滤敌人队伍
                    return false;
                }
                //过滤死亡单位
                if (!actor.Alive.Value)
                    return false;
                //看是否不可选择怪物
                if (actor.Alive.Value)
                {
                    // Reuses bCanChange to hold the target's unselectable state. Candidates for
                    // which it reads true are dropped.
                    bCanChange = false;
                    //不可选中状态判断
                    actor.GetState((int)JSONCSPSTATE.JSONCSPSTATE_UNSELETECT, out bCanChange);
                    if (bCanChange)
                        return false;
                }
                // The range test gets both positions, both collider radii and this character's
                // SightRange.
                if (!xGameObjectUtility.DistanceInScopeWithBound(actor.transform.position, actor.colliderRaidus, Context.transform.position, Context.colliderRaidus, Context.staticData.SightRange))
                    return false;
                return true;
            }, targeList);
            if (targeList.Count == 0)
                return 0;
            // This character's own AD and AP penetration are read once and passed to every score.
            int myADDef = 0;
            Context.DynamicData.GetValue((int)PropertyDefine.PROPERTY_ADPENETRATE, out myADDef);
            int myAPSpell = 0;
            Context.DynamicData.GetValue((int)PropertyDefine.PROPERTY_APPENETRATE, out myAPSpell);
            for (int i = 0; i < targeList.Count; i++)
            {
                m_socreList.Add(_ComputeActorScore(targeList[i], myADDef, myAPSpell));
            }

            int maxScore = 0;
            DynamicCharactor target = null;
            for (int i = 0; i < targeList.Count; i++)
            {
                // The comparison is >= and maxScore starts at 0, so the last of equal top scores
                // wins, and all-negative scores leave target null. Scores [3, 5, 5] pick the third
                // actor; scores [-1, -2] pass null to ChangeCurrentEnemy.
                if (m_socreList[i] >= maxScore)
                {
                    maxScore = m_socreList[i];
                    target = targeList[i];
                }
            }
            //自动更换怪物没有Combo
            m_socreList.Clear();
            Context.ChangeCurrentEnemy(target);
            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable
        {
            get;
            set;
        }

        public void onCVisible(bool bCVisible)
        {
        }

        /// <summary>
        /// Clears only the current enemy; the cooldown and lists keep their values.
        /// </summary>
        public void Reset()
        {
            Context.ChangeCurrentEnemy(null, true);
        }

        /// <summary>
        /// Removes the taunt listener added by Init and resets the cooldown and both lists, so a
        /// recycled instance starts a fresh cycle.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
			m_fCDTime = DEFALUT_CD_TIME;
            m_socreList.Clear();
            targeList.Clear();
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_EVENT_TAUNT_BUFF, _OnTauntEffect);

            Context = null;

            if (bShouldRecycle)
            {
                DynamicCharactorTargetController.Recycle(this);
            }
        }
        public void Clear()
        {

        }
        private void _OnTauntEffect(object sender, EventArgs e)
        {
            TauntEvents taunt = e as TauntEvents;
            DynamicCharactor actor = sender as DynamicCharactor;
            // Only taunts sent for this character count. With m_Mode true, the taunting actor
            // becomes the enemy and the next search waits m_FlastTime seconds; otherwise the
            // cooldown is zeroed so the next Update searches.
            if (taunt == null || actor == null || Context == null || actor != Context)
                return;
            if (taunt.m_Mode)
            {
				m_fCDTime = taunt.m_FlastTime;
                Context.ChangeCurrentEnemy(taunt.m_actor, true);
            }
            else
            {
				m_fCDTime = 0;
			}
        }

        /// <summary>
        /// Gathers the candidate's HP, HP limit, AD defence and AP spell, its distance to this
        /// character including both collider radii, and whether it already targets this character,
        /// then hands them to CalTargetScore.
        /// </summary>
        private int _ComputeActorScore(DynamicCharactor actor, int myADDef, int myAPSpell)
        {
            int HPValue = 0;
            actor.DynamicData.GetValue((int)PropertyDefine.PROPERTY_CURRENTHP, out HPValue);
            int HPLimit = 100;
            actor.DynamicData.GetValue((int)PropertyDefine.PROPERTY_LIMITHP, out HPLimit);
            int ADDef = 0;
            actor.DynamicData.GetValue((int)PropertyDefine.PROPERTY_ADDEF, out ADDef);
            int APSpell = 0;
            actor.DynamicData.GetValue((int)PropertyDefine.PROPERTY_APSPELL, out APSpell);
            float distance = xGameObjectUtility.DistanceWithBound(actor.transform.position, actor.colliderRaidus, Context.transform.position, Context.colliderRaidus);
            bool IsTarget = actor.CurrentEnemy != null && actor.CurrentEnemy.InstanceID == Context.InstanceID;
            // A script named after this character's RoleID is tried first. If loading it throws,
            // the shared AI/AcquireTarget script is used, and if that also throws, the score is 0.
            string luaPath = string.Format("AI/{0}_AcquireTarget", Context.staticData.RoleID);
            xGameLuaMgr mgr = null;
            try
            {
	            mgr = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(luaPath);
            }
            catch(Exception)
            {
                try
                {
		            luaPath = "AI/AcquireTarget";
		            mgr = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(luaPath);
				}
				catch{
				    DevDebug.LogError(string.Format("Fail to find default ai lua"));
                    return 0;
				}
           }

            if (mgr != null)
            {
                string funcName = "CalTargetScore";
                //push function name
                mgr.GetGlobal(funcName);
                //push lua function parameter
                mgr.PushInteger((int)actor.staticData.RoleType);
                mgr.PushInteger(HPValue);
                mgr.PushInteger(HPLimit);
                mgr.PushInteger(ADDef);
                mgr.PushInteger(APSpell);
                mgr.PushInteger(myADDef);
                mgr.PushInteger(myAPSpell);
                mgr.PushNumber((double)distance);
                mgr.PushBoolean(IsTarget);
                int script_result = 0;
                // The score is read from stack slot 1 as an integer and then one value is popped.
                // A null manager skips this and gives 0.
                script_result = mgr.ToInteger(1);
                mgr.Pop(1);
                return script_result;
            }
            return 0;
        }

    }
}
