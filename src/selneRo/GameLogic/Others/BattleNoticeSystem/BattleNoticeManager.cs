/*
 * Turns server battle notifications into BNoticeEventArgs and raises them through the
 * BattleNoticeEventManager singleton. The two kill handlers share one path: they map the kill type
 * byte to a sub notice, replace attacker and defender instance ids with their OwnerID when the
 * character is found, pick the main notice from the raw byte, and raise under BNE_KILL_HERO. The
 * god variant maps to the God sub notices, also handles equipment notices, can fill a missing team
 * and passes two counts along. Idle and boss handlers map their byte and raise under their own
 * keys. No state is kept between calls.
 */
using UnityEngine;
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticeManager : TSingleton<BattleNoticeManager>, System.IDisposable
    {
        public BattleNoticeManager()
        {
        }

        public void Dispose()
        {
        }
        /// <summary>
        /// Raises a kill notice without counts, so both counts on the args are 0. The team id is
        /// passed on as received; unlike the god variant it is never filled from the attacker.
        /// </summary>
        internal void OnServerNotifyBattleNotice(int iAttackID,int iDefID,int iAttackTeamId, byte _byKillType)
        {
            // Any byte with no case below, including the equipment kill types, keeps NormalKill.
            BattleNoticeDefine.SubNoticeID noticeId = BattleNoticeDefine.SubNoticeID.NormalKill;
            switch ((KillType)_byKillType)
            {
                case KillType.KT_First_Blood:
                    noticeId = BattleNoticeDefine.SubNoticeID.FirstBlood;
                    break;
                case KillType.KT_Nomal_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKill;
                    break;
                case KillType.KT_Double_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.DoubleKill;
                    break;
                // Triple, ultra and rampage kill types show the plain NormalKill notice, the same
                // as an ordinary kill.
                case KillType.KT_Triple_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKill;
                    break;
                case KillType.KT_Ultra_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKill;
                    break;
                case KillType.KT_Rampage:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKill;
                    break;
                case KillType.KT_Killing_Spree:
                    noticeId = BattleNoticeDefine.SubNoticeID.Kill_Spree;
                    break;
                case KillType.KT_Dominating:
                    noticeId = BattleNoticeDefine.SubNoticeID.Dominating;
                    break;
                // From here the sub notice names are a step apart from the kill type names: mega
                // kill shows Wicked_Sick and unstoppable shows GodLike.
                case KillType.KT_Mega_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.Wicked_Sick;
                    break;
                case KillType.KT_Unstoppable:
                    noticeId = BattleNoticeDefine.SubNoticeID.GodLike;
                    break;
                // Wicked sick, monster kill, god like and holy shit kill types all collapse onto
                // HolyShit.
                case KillType.KT_Wicked_Sick:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShit;
                    break;
                case KillType.KT_M_M_Monster_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShit;
                    break;
                case KillType.KT_God_Like:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShit;
                    break;
                case KillType.KT_Holy_Shit:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShit;
                    break;
                case KillType.KT_ShutDown:
                    noticeId = BattleNoticeDefine.SubNoticeID.EndKill;
                    break;
                case KillType.KT_Aced:
                    noticeId = BattleNoticeDefine.SubNoticeID.AceKill;
                    break;

            }

            // Server ids are instance ids, and the notice carries the owner ids instead. An id
            // with no live character is passed on unchanged; e.g. attacker 1005 owned by 12
            // becomes 12, while an unknown defender id stays as sent.
            DynamicCharactor attackActor = DynamicCharactorMgr.GetInstance().FindCharactor(iAttackID);
            DynamicCharactor defendActot = DynamicCharactorMgr.GetInstance().FindCharactor(iDefID);

            if (attackActor != null)
            {
                iAttackID = attackActor.OwnerID;
            }

            if (defendActot != null)
            {
                iDefID = defendActot.OwnerID;
            }

            // The main notice is chosen from the raw byte: values up to 5 and the shut-down and
            // aced types show as KillHero, and anything else shows as Kill_Appellation. All four
            // branches raise under BNE_KILL_HERO.
            if (_byKillType <= 5)
            {
                BNoticeEventArgs e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, noticeId, iAttackID, iDefID, iAttackTeamId);
                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, e);
            }
            else if (_byKillType == (byte)KillType.KT_ShutDown)
            {
                BNoticeEventArgs e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, noticeId, iAttackID, iDefID, iAttackTeamId);
                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, e);
            }
            else if (_byKillType == (byte)KillType.KT_Aced)
            {
                // For an aced kill the defender id is sent as 0, whatever the server sent.
                BNoticeEventArgs e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, noticeId, iAttackID, 0, iAttackTeamId);
                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, e);
            }
            else
            {
                BNoticeEventArgs e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Kill_Appellation, noticeId, iAttackID, iDefID, iAttackTeamId);
                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, e);
            }
        }
        /// <summary>
        /// Same flow as OnServerNotifyBattleNotice, but with the God sub notices, two extra counts
        /// copied onto the args unchanged, and the equipment types mapped. The args are built in
        /// the branches and raised once at the end.
        /// </summary>
        internal void OnServerNotifyBattleNoticeGod(int iAttackID, int iDefID, int iAttackTeamId,int iAttackSENum , int iDefIDNum ,byte _byKillType)
        {
            // Unmatched bytes fall back to NormalKill, not to a God notice.
            BattleNoticeDefine.SubNoticeID noticeId = BattleNoticeDefine.SubNoticeID.NormalKill;
            switch ((KillType)_byKillType)
            {
                case KillType.KT_First_Blood:
                    noticeId = BattleNoticeDefine.SubNoticeID.FirstBloodGod;
                    break;
                case KillType.KT_Nomal_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKillGod;
                    break;
                case KillType.KT_Double_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.DoubleKillGod;
                    break;
                // Triple, ultra and rampage again show the plain NormalKillGod notice.
                case KillType.KT_Triple_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKillGod;
                    break;
                case KillType.KT_Ultra_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKillGod;
                    break;
                case KillType.KT_Rampage:
                    noticeId = BattleNoticeDefine.SubNoticeID.NormalKillGod;
                    break;
                case KillType.KT_Killing_Spree:
                    noticeId = BattleNoticeDefine.SubNoticeID.KillSpreeGod;
                    break;
                case KillType.KT_Dominating:
                    noticeId = BattleNoticeDefine.SubNoticeID.DominatingGod;
                    break;
                case KillType.KT_Mega_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.WickedSickGod;
                    break;
                case KillType.KT_Unstoppable:
                    noticeId = BattleNoticeDefine.SubNoticeID.GodLikeGod;
                    break;
                case KillType.KT_Wicked_Sick:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShitGod;
                    break;
                case KillType.KT_M_M_Monster_Kill:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShitGod;
                    break;
                case KillType.KT_God_Like:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShitGod;
                    break;
                case KillType.KT_Holy_Shit:
                    noticeId = BattleNoticeDefine.SubNoticeID.HolyShitGod;
                    break;
                case KillType.KT_ShutDown:
                    noticeId = BattleNoticeDefine.SubNoticeID.EndKillGod;
                    break;
                case KillType.KT_Aced:
                    noticeId = BattleNoticeDefine.SubNoticeID.AceKillGod;
                    break;
                // Equipment buys and gains are mapped only here; sent to
                // OnServerNotifyBattleNotice they would show as NormalKill.
                case KillType.KT_BuySE:
                    noticeId = BattleNoticeDefine.SubNoticeID.BuySuperEquip;
                    break;
                case KillType.KT_GetSE:
                    noticeId = BattleNoticeDefine.SubNoticeID.GetGodEquip;
                    break;
            }

            DynamicCharactor attackActor = DynamicCharactorMgr.GetInstance().FindCharactor(iAttackID);
            DynamicCharactor defendActot = DynamicCharactorMgr.GetInstance().FindCharactor(iDefID);

            // A negative team id is replaced by the attacker's TeamID when the character is found,
            // e.g. -1 with TeamID 2 becomes 2. A zero or positive id, or an unknown attacker,
            // leaves it as sent.
            if (iAttackTeamId < 0 && attackActor != null)
            {
                iAttackTeamId = attackActor.TeamID;
            }

            if (attackActor != null)
            {
                iAttackID = attackActor.OwnerID;
            }

            if (defendActot != null)
            {
                iDefID = defendActot.OwnerID;
            }

            BNoticeEventArgs e = null;

            // Same byte rule as the plain handler: up to 5, shut down and aced give KillHero and
            // the rest give Kill_Appellation; aced sends defender 0.
            if (_byKillType <= 5)
            {
                e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, noticeId, iAttackID, iDefID, iAttackTeamId, iAttackSENum, iDefIDNum);
            }
            else if (_byKillType == (byte)KillType.KT_ShutDown)
            {
                e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, noticeId, iAttackID, iDefID, iAttackTeamId, iAttackSENum, iDefIDNum);
            }
            else if (_byKillType == (byte)KillType.KT_Aced)
            {
                e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero, noticeId, iAttackID, 0, iAttackTeamId, iAttackSENum, iDefIDNum);
            }
            else
            {
                e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Kill_Appellation, noticeId, iAttackID, iDefID, iAttackTeamId, iAttackSENum, iDefIDNum);
            }
            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, e);
        }
        /// <summary>
        /// Maps an idle notice byte to Reconnect or ExitGame; any other byte also gives ExitGame.
        /// </summary>
        internal void OnServerNotifyCombatIdle(int idleInstanceId, byte noticeType)
        {
            BattleNoticeDefine.SubNoticeID noticeId = BattleNoticeDefine.SubNoticeID.ExitGame;
            int id = idleInstanceId;

            switch ((CombatIdleNoticeType)noticeType)
            {
                case CombatIdleNoticeType.Reconnect:
                    noticeId = BattleNoticeDefine.SubNoticeID.Reconnect;
                    break;
                case CombatIdleNoticeType.Server_Kick:
                    noticeId = BattleNoticeDefine.SubNoticeID.ExitGame;
                    break;
            }
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(idleInstanceId);
            if (actor != null)
            {
                // The owner id replaces the instance id when the character is found; otherwise the
                // raw instance id is kept.
                id = actor.OwnerID;
            }
            // The four-argument constructor looks the team up again using this owner id rather
            // than the instance id, so AttackTeamID is 0 when no character has that id.
            BNoticeEventArgs e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.Combat_Idle, noticeId, id, 0);
            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_COMBAT_IDLE, e);
        }
        /// <summary>
        /// Maps the boss byte to a sub notice, defaulting to KillInvisibleBoss for bytes with no
        /// branch, and raises under BNE_KILL_BOSS.
        /// </summary>
        internal void OnServerNotifyCombatKillBoss(int heroInstanceId, byte bossType)
        {
            BattleNoticeDefine.SubNoticeID noticeId = BattleNoticeDefine.SubNoticeID.KillInvisibleBoss;
            if (bossType == (byte)BattleNoticePVP.BossNoticeType.InvisibleBoss)
            {
                noticeId = BattleNoticeDefine.SubNoticeID.KillInvisibleBoss;
            }
            else if (bossType == (byte)BattleNoticePVP.BossNoticeType.BossDropGodEquip)
            {
                noticeId = BattleNoticeDefine.SubNoticeID.BossDropGodEquip;//boss掉落神装
            }
            else if (bossType == (byte)BattleNoticePVP.BossNoticeType.BroadDropGodEquip)
            {
                noticeId = BattleNoticeDefine.SubNoticeID.BroadDropGodEquip;//广播Boss
            }
            else if (bossType == (byte)BattleNoticePVP.BossNoticeType.DropGodEquip)
            {
                noticeId = BattleNoticeDefine.SubNoticeID.DropGodEquip;//掉落神装
            }
            else if (bossType == (byte)BattleNoticePVP.BossNoticeType.GodBossWarning)//Boss warning 
            {
                noticeId = BattleNoticeDefine.SubNoticeID.GodBossWarning;
            }

            // The hero id is sent as an instance id and is not turned into an owner id as the kill
            // handlers do; the constructor finds the team from it, or leaves 0.
            BNoticeEventArgs e = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillBoss, noticeId, heroInstanceId, 0);
            TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_BOSS, e);
        }
    }
}
