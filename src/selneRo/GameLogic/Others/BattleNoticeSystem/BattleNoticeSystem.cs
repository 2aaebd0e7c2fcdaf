/*
 * Watches level spawn and death events and turns them into battle notices raised through
 * BattleNoticeEventManager. On spawn each hero gets a KillHeroTimesListener kept by instance id,
 * and the first player-team soldier announces the battle start once. On death, in PVE only, hero
 * kills go through first-blood, shutdown and streak title checks. These read and reset those
 * listeners' counters against five thresholds loaded in Awake. Tower deaths raise a tower notice
 * in any mode. Subscriptions and listeners are released in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.GameLogic.UILogic.BattleLogic;
using System;
using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.DataManager.Combat;


namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticeSystem : MonoBehaviour
    {
        /// <summary>
        /// Set by _InitConstParam; Awake skips reloading the thresholds when it is already true.
        /// </summary>
        private bool    _bInit = false;
        /// <summary>
        /// Latches after the first player-team soldier spawn, so the start notice and sound happen
        /// once per component.
        /// </summary>
        private bool    b_BattleBegin = false;
        
        /// <summary>
        /// Streak thresholds read from combat globals, zero until _InitConstParam runs. The first
        /// four are matched exactly and the last as a minimum.
        /// </summary>
        private int     _iKillSpreeNum = 0;
        private int     _iDominatingNum = 0;
        private int     _iWickedSickNum = 0;
        private int     _iGodLikeNum = 0;
        private int     _iHolyShitNum = 0;

        /// <summary>
        /// True until the first PVE hero death that passes the self-kill check; that death always
        /// shows FirstBlood.
        /// </summary>
        bool         _bFirstBlood  = true;
        /// <summary>
        /// Recomputed on each PVE hero death; false suppresses the NormalKill or EndKill notice for
        /// that death.
        /// </summary>
        bool         b_OnceKill = true;

        /// <summary>
        /// Hero instance ids in spawn order, used by OnDestroy to reach every listener in
        /// m_dicKillHero.
        /// </summary>
        private List<int> m_listHeroInstanceID = new List<int>();
        private Dictionary<int, KillHeroTimesListener> m_dicKillHero = new Dictionary<int, KillHeroTimesListener>();

        /// <summary>
        /// Registers the level event handlers that OnDestroy removes, then loads the thresholds
        /// once.
        /// </summary>
        void Awake()
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_actor_spawn", _OnNotifyActorSpawn);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_actor_dead", _OnNotifyActorDead);

            if (!_bInit)
            {
                _InitConstParam();
            }
        }
        void OnDestroy()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("level_event_actor_spawn", _OnNotifyActorSpawn);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("level_event_actor_dead", _OnNotifyActorDead);

            // Each tracked hero's listener is told to detach before the map is cleared.
            for (int index = 0; index < m_listHeroInstanceID.Count; index++)
            {
                m_dicKillHero[m_listHeroInstanceID[index]].RemoveListener();
            }

            m_dicKillHero.Clear();
        }
		
		private void _OnNotifyCombatStart(object raise, System.EventArgs e)
        {

            BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Start, BattleNoticeDefine.SubNoticeID.Begin, -1, -1, -1);
            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_BEGIN, arg);
        }
        private void _OnNotifyActorSpawn(object raise, System.EventArgs e)
        {
            DynamicCharactor actor = raise as DynamicCharactor;
            // Each hero spawn gets a listener keyed by its instance id; a second spawn with an id
            // already in the map makes Dictionary.Add throw.
            if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_HERO)
            {
                KillHeroTimesListener listener= KillHeroTimesListener.Create(actor.InstanceID);
                if (listener != null)
                {
                    listener.KillHeroTimes();
                }
                m_listHeroInstanceID.Add(actor.InstanceID);
                m_dicKillHero.Add(actor.InstanceID, listener);
            }


            // Only the first spawn of a soldier on the player's team counts; later soldiers and
            // other teams pass through.
            if (actor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_SOLDIER && !b_BattleBegin)
            {
                b_BattleBegin = true;

                BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Start, BattleNoticeDefine.SubNoticeID.Attack, -1, -1, -1);
                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_BEGIN, arg);

                // The start sound is skipped while CombatDataRemoteManager reports BReset.
                if (!TSingleton<CombatDataRemoteManager>.GetInstance().BReset)
                {
                    TSingleton<AudioController>.GetInstance().PlayAudio(4015);
                }
            }
        }
        /// <summary>
        /// Handles every actor death: PVE hero deaths get kill notices, tower deaths get a tower
        /// notice, and other deaths raise nothing.
        /// </summary>
        private void _OnNotifyActorDead(object raise, System.EventArgs e)
        {
            DynamicCharactor actor = raise as DynamicCharactor;
            DeadEventArgs deadArg = e as DeadEventArgs;

            int attackId = deadArg.iAttackActorID;
            int deadId = deadArg.iDeadActorID;

            int attackerTeam = deadArg.iAttackerTeam;

            // A death credited to the dead actor itself or to its owner raises no notice of any
            // kind, towers included.
            if (attackId == actor.InstanceID || attackId == actor.OwnerID)
            {
                return;
            }

            // Both ids become owner ids when the character is found, and the streak map is then
            // looked up with these ids; an unknown id is used as received.
            DynamicCharactor attackActor = DynamicCharactorMgr.GetInstance().FindCharactor(attackId);
            DynamicCharactor deadActor = DynamicCharactorMgr.GetInstance().FindCharactor(deadId);

            if (attackActor != null)
            {
                attackId = attackActor.OwnerID;
            }

            if (deadActor != null)
            {
                deadId = deadActor.OwnerID;
            }
            //只有PVE有多杀
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_HERO)
                {
                    int iEndlessKillNum = 0;
                    int iIncessantKillHeroNum = 0;
                    int iPreContinueKillHeroNum = 0;
                    // Reset on each death, so an attacker with no map entry counts as a once-kill.
                    b_OnceKill = true;
                    if (m_dicKillHero.ContainsKey(attackId))
                    {
                        m_dicKillHero[attackId].DeadHeroInstanceID = deadId;
                        m_dicKillHero[attackId].AttackTeamID       = attackerTeam;
                        iEndlessKillNum = m_dicKillHero[attackId].EndlessKillNum;
                        iIncessantKillHeroNum = m_dicKillHero[attackId].IncessantKillHeroNum;
                        // An attacker whose EndlessKillNum is exactly 2 gets no NormalKill or
                        // EndKill notice for this death; the streak title check below still runs.
                        if (iEndlessKillNum == 2)
                        {
                            b_OnceKill = false;
                        }
                        else
                        {
                            b_OnceKill = true;
                        }
                    }
                    // The dead hero's running counts drop to 0, but PreContinueKillHeroNum is not
                    // reset here; it decides below whether this death ends a streak.
                    if (m_dicKillHero.ContainsKey(deadId))
                    {
                        m_dicKillHero[deadId].EndlessKillNum = 0;
                        m_dicKillHero[deadId].IncessantKillHeroNum = 0;
                        iPreContinueKillHeroNum = m_dicKillHero[deadId].PreContinueKillHeroNum;
                    }

                    if (!_bFirstBlood)
                    {
                        if (b_OnceKill)
                        {
                            // A victim whose previous run plus one reaches the spree threshold
                            // shows EndKill and has that run cleared. E.g. with a threshold of 3,
                            // a run of 1 gives 2 < 3 and NormalKill, while a run of 2 gives 3 and
                            // EndKill.
                            if (iPreContinueKillHeroNum+1 < _iKillSpreeNum)
                            {
                                BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, BattleNoticeDefine.SubNoticeID.NormalKill, attackId, deadId, attackerTeam);
                                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                            }
                            else
                            {
                                BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, BattleNoticeDefine.SubNoticeID.EndKill, attackId, deadId, attackerTeam);
                                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                                m_dicKillHero[deadId].PreContinueKillHeroNum = 0;
                            }
                        }

                        // The attacker's IncessantKillHeroNum picks at most one title, raised in
                        // addition to any NormalKill or EndKill above. The first four titles need
                        // an exact match and the last needs a count at or above it. E.g. with
                        // thresholds 3, 4, 5, 6, 7, a count of 4 gives Dominating and a count of 9
                        // gives HolyShit.
                        if (iIncessantKillHeroNum == _iKillSpreeNum)
                        {
                            BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Kill_Appellation, BattleNoticeDefine.SubNoticeID.Kill_Spree, attackId, deadId, attackerTeam);
                            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                        }
                        else if (iIncessantKillHeroNum == _iDominatingNum)
                        {
                            BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Kill_Appellation, BattleNoticeDefine.SubNoticeID.Dominating, attackId, deadId, attackerTeam);
                            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                        }
                        else if (iIncessantKillHeroNum == _iWickedSickNum)
                        {
                            BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Kill_Appellation, BattleNoticeDefine.SubNoticeID.Wicked_Sick, attackId, deadId, attackerTeam);
                            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                        }
                        else if (iIncessantKillHeroNum == _iGodLikeNum)
                        {
                            BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Kill_Appellation, BattleNoticeDefine.SubNoticeID.GodLike, attackId, deadId, attackerTeam);
                            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                        }
                        else if (iIncessantKillHeroNum >= _iHolyShitNum)
                        {
                            BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Kill_Appellation, BattleNoticeDefine.SubNoticeID.HolyShit, attackId, deadId, attackerTeam);
                            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                        }
                    }
                    else
                    {
                        // The first qualifying hero death shows FirstBlood only; no streak or
                        // shutdown notice is raised for it.
                        BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero,
                                                                BattleNoticeDefine.SubNoticeID.FirstBlood, attackId, deadId, attackerTeam);
                        TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, arg);
                        _bFirstBlood = false;
                    }


                }
            }


            // Tower deaths are announced in every combat mode, after any hero handling.
            if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_TOWER)
            {
                BNoticeEventArgs arg = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.DestroyTower,
                                                                BattleNoticeDefine.SubNoticeID.DestroyTower, attackId, deadId, attackerTeam);
                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_TOWER_DEAD, arg);
            }
        }

        

        /// <summary>
        /// Loads the five streak thresholds from combat global parameters into the fields above.
        /// </summary>
        private void _InitConstParam()
        {
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_KILL_SPREE_NUM, out _iKillSpreeNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_DOMINATING_NUM, out _iDominatingNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_WICKED_SICK_NUM, out _iWickedSickNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_GOD_LIKE_NUM, out _iGodLikeNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_HOLY_SHIT_NUM, out _iHolyShitNum);

            _bInit = true;
        }
    }
}
