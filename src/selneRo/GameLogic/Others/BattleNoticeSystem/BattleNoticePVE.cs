/*
 * Turns level events in a PVE combat into queued battle notices on BattleNoticeMgr. Awake
 * subscribes to actor spawn, actor death and notice-message events on the shared LevelEventManager
 * and reads five streak thresholds from combat params. OnDestroy removes those subscriptions and
 * detaches every per-hero listener. Each spawning hero gets a HeroKillNumListener stored in
 * m_dicKillHero by instance ID. The death handler reads those kill counters to choose among
 * first-blood, kill and streak notice IDs. The first spawn of a player-team player marks the
 * battle as begun and queues an opening notice and sound.
 */
#region using

using System.Collections.Generic;
using UnityEngine;
using xGameData.Charactor;
using xGameEngine.Audio;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
#endregion

namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticePVE : MonoBehaviour
    {

        /// <summary>
        /// True until the first hero death in PVE is announced; that death gets notice 10000 and
        /// skips the normal kill and streak checks.
        /// </summary>
        private bool mFirstBlood = true;

        /// <summary>
        /// Guards _InitConstParam so the thresholds are read once per component.
        /// </summary>
        private bool mInit = false;

        /// <summary>
        /// Set by the first spawn of a player-role actor on the player's team, so the opening
        /// notice and sound happen once even if more such actors spawn later.
        /// </summary>
        private bool mBattleBegin = false;

        /// <summary>
        /// Kill counters per hero, keyed by the InstanceID the hero had at spawn; the death handler
        /// looks entries up by attacker and victim IDs after they have been converted to OwnerID.
        /// </summary>
        Dictionary<int, HeroKillNumListener> m_dicKillHero = new Dictionary<int, HeroKillNumListener>();

        /// <summary>
        /// Streak thresholds from combat global params; the death handler compares the attacker's
        /// no-death kill count against each of them, and this first one also bounds the victim's
        /// count when the kill notice is chosen.
        /// </summary>
        private int _iKillSpreeNum = 0;
        /// <summary>
        /// 击杀3人 
        /// </summary>
        private int _iDominatingNum = 0;
        /// <summary>
        /// 击杀4人
        /// </summary>
        private int _iWickedSickNum = 0;
        /// <summary>
        /// 击杀5人
        /// </summary>
        private int _iGodLikeNum = 0;
        /// <summary>
        /// 击杀5人以上
        /// </summary>
        private int _iHolyShitNum = 0;

        /// <summary>
        /// Subscribing here, when the component is created, lets it see the spawns that create the
        /// per-hero listeners and the opening notice.
        /// </summary>
        void Awake()
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_SPAWN, _OnNotifyActorSpawn);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnNotifyActorDead);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_NOTICE_MESSAGE, OnNoticeMessage);

            if (!mInit)
            {
                _InitConstParam();
            }
        }

        void OnDestroy()
        {
            // Unsubscribing stops the singleton event manager from calling handlers on this
            // component after it is destroyed.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_SPAWN, _OnNotifyActorSpawn);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnNotifyActorDead);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_NOTICE_MESSAGE, OnNoticeMessage);

            if (null != m_dicKillHero)
            {
                // Each hero listener registered its own kill listener at spawn; it is detached
                // here before Clear drops the last reference this class holds to it.
                foreach (HeroKillNumListener listener in m_dicKillHero.Values)
                {
                    listener.RemoveKillHeroListener();
                }
            }
            m_dicKillHero.Clear();
        }

        private void _InitConstParam()
        {
            // Each call fills one threshold through its out parameter; the values come from
            // configuration, so their relative order is not checked here.
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_KILL_SPREE_NUM, out _iKillSpreeNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_DOMINATING_NUM, out _iDominatingNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_WICKED_SICK_NUM, out _iWickedSickNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_GOD_LIKE_NUM, out _iGodLikeNum);
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_HOLY_SHIT_NUM, out _iHolyShitNum);

            mInit = true;
        }

        private void OnNoticeMessage(object sender, object param)
        {
            // The args are cast with as and used directly, so the event must carry a
            // NoticeMsgArgs; its Id alone selects the notice.
            NoticeMsgArgs args = param as NoticeMsgArgs;

            BattleNoticeContent content = new BattleNoticeContent(args.Id);
            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
        }

        private void _OnNotifyActorSpawn(System.Object raise, System.EventArgs e)
        {
            DynamicCharactor host = raise as DynamicCharactor;
            // Heroes of every team get a kill counter; other role types do not.
            if (host.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO)
            {
                // The listener is created with the hero's InstanceID and only subscribed when
                // creation returns one; the dictionary entry is added in either case, and
                // Dictionary.Add throws if the same InstanceID spawns again while still present.
                HeroKillNumListener listener = HeroKillNumListener.Create(host.InstanceID);
                if (listener != null)
                {
                    listener.AddKillHeroListener();
                }
                m_dicKillHero.Add(host.InstanceID, listener);
            }

            // Only the first spawn of a PLAYER-role actor on the player's team starts the battle;
            // heroes and players of other teams fall through.
            if (host.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && host.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER && (!mBattleBegin))
            {
                // The flag is set before the tutorial-level check, so in "Teaching" and "3v3Teach"
                // no opening notice is queued and later spawns do not retry it.
                mBattleBegin = true;
                if (UnityEngine.Application.loadedLevelName == "Teaching" || UnityEngine.Application.loadedLevelName == "3v3Teach")
                {
                    return;
                }
                // Normal-type notice 10005 carries no actor IDs.
                BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Normal, 10005);
                TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
				
				 //replay不播进场音效
				if(!TSingleton<CombatDataRemoteManager>.GetInstance().BReset)
				{
                	TSingleton<AudioController>.GetInstance().PlayAudio(4015);
				}
            }
        }

        private void _OnNotifyActorDead(System.Object raise, System.EventArgs e)
        {
            DynamicCharactor host = raise as DynamicCharactor;
            DeadEventArgs args = e as DeadEventArgs;

            int iAttackID = args.iAttackActorID;
            int iDeadID = args.iDeadActorID;
            int iAttackerTeam = args.iAttackerTeam;

            // Deaths caused by the dead actor itself, or credited to its owner's ID, are skipped
            // before any counter changes.
            if (iAttackID == host.InstanceID || iAttackID == host.OwnerID)
            {
                return;
            }

            // Attacker and victim are replaced by their OwnerID when the actor can be found, so a
            // kill by an owned unit is credited to its owner; IDs that cannot be found stay as the
            // event gave them.
            DynamicCharactor attackerA = DynamicCharactorMgr.GetInstance().FindCharactor(iAttackID);
            DynamicCharactor targetA = DynamicCharactorMgr.GetInstance().FindCharactor(iDeadID);
            if (attackerA != null)
            {
                iAttackID = attackerA.OwnerID;
            }
            if (targetA != null)
            {
                iDeadID = targetA.OwnerID;
            }
            // All announcements here are limited to PVE combat; in other modes the event ends
            // after the lookups.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                if (host.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO)
                {
                    // Counters stay 0 when the attacker or victim has no listener entry, for
                    // example a monster attacker.
                    int iKillCountInTime = 0;
                    int iKillCountNoDead = 0;
                    int iDeadKillNoDead = 0;
                    if (m_dicKillHero.ContainsKey(iAttackID))
                    {
                        // Records the victim on the attacker's listener and reads its kill-in-time
                        // and no-death counts as they stand at this moment.
                        m_dicKillHero[iAttackID].deadInstanceID = iDeadID;
                        iKillCountInTime = m_dicKillHero[iAttackID].killCountInTime;
                        iKillCountNoDead = m_dicKillHero[iAttackID].killCountNoDead;
                    }

                    // The victim's streak is read before both of its counters are zeroed, because
                    // the death ends that streak.
                    if (m_dicKillHero.ContainsKey(iDeadID))
                    {
                        iDeadKillNoDead = m_dicKillHero[iDeadID].killCountNoDead;
                        m_dicKillHero[iDeadID].killCountInTime = 0;
                        m_dicKillHero[iDeadID].killCountNoDead = 0;
                    }
                    
                    if (!mFirstBlood)
                    {
                        // Victim streak check: with _iKillSpreeNum = 3, a victim who had 1 kill
                        // gives 1 + 1 = 2 < 3 and a plain kill notice, while a victim who had 2
                        // gives 3, which is not below 3, so notice 10025 is used.
                        if (iDeadKillNoDead + 1 < _iKillSpreeNum)
                        {
                            // When the attacker's kill-in-time count is exactly 2, notice 10001
                            // replaces 10012; any other count, including 0 for attackers without a
                            // listener, uses 10012.
                            if (iKillCountInTime != 2)
                            {
                                BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10012, iAttackID, iDeadID, iAttackerTeam);
                                TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                            }
                            else
                            {
                                BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10001, iAttackID, iDeadID, iAttackerTeam);
                                TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                            }
                        }
                        else
                        {
                            BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10025, iAttackID, iDeadID, iAttackerTeam);
                            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                        }

                        // Attacker streak notices pass 0 as the victim and are queued after the
                        // kill notice. The chain announces only the first threshold equal to the
                        // no-death count. The last step uses >=, so with _iHolyShitNum = 6, counts
                        // of 6, 7 and more all announce 10024 unless an earlier threshold equals
                        // them.
                        if (iKillCountNoDead == _iKillSpreeNum)
                        {
                            BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10020, iAttackID, 0, iAttackerTeam);
                            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                        }
                        else if (iKillCountNoDead == _iDominatingNum)
                        {
                            BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10021, iAttackID, 0, iAttackerTeam);
                            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                        }
                        else if (iKillCountNoDead == _iWickedSickNum)
                        {
                            BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10022, iAttackID, 0, iAttackerTeam);
                            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                        }
                        else if (iKillCountNoDead == _iGodLikeNum)
                        {
                            BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10023, iAttackID, 0, iAttackerTeam);
                            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                        }
                        else if (iKillCountNoDead >= _iHolyShitNum)
                        {
                            {
                                BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10024, iAttackID, 0, iAttackerTeam);
                                TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                            }
                        }
                    }
                    else
                    {
                        // The first hero death in PVE queues 10000 and skips both the
                        // victim-streak and attacker-streak checks for that kill.
                        BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10000, iAttackID, iDeadID, iAttackerTeam);
                        TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
                        mFirstBlood = false;
                    }
                }

                // Monster deaths are checked independently of the hero branch and queue 10013 with
                // both converted IDs.
                if (host.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER)
                {
                    BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10013, iAttackID, iDeadID, iAttackerTeam);
                    TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);

                }

            }
        }
    }
}
