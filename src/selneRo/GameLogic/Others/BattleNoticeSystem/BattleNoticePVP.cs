/*
 * Converts server messages and level events into PVP battle notices queued on BattleNoticeMgr.
 * Kill, equipment, combat-state and boss messages arrive as method calls with a byte type. That
 * byte is cast to one of the nested enums and mapped to a BattleNoticeDefine.NoticeID. Attacker
 * and victim instance IDs are swapped for their OwnerID when DynamicCharactorMgr finds the actor.
 * BattleNoticePVPInit subscribes to spawn, respawn and death level events, which announce group
 * buildings and, in PVP mode, monster deaths; Dispose removes those subscriptions. As a
 * TSingleton, one shared instance holds the subscriptions.
 */
#region using

using System;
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
    /// <summary>
    /// PVP播报类
    /// </summary>
    public class BattleNoticePVP : TSingleton<BattleNoticePVP>,IDisposable
    {
        /// <summary>
        /// Combat states under the names the idle reply reads them with: kicked off is Kick.
        /// </summary>
        public static class NotifyState
        {
            /// <summary>
            /// Has the same value as CombatStateType.Kick, 3, so a comparison against KickedOut
            /// matches the kick case in OnServerNotifyCombatState.
            /// </summary>
            public const CombatStateType KickedOut = CombatStateType.Kick;
        }

        #region enum

        /// <summary>
        /// 服务器和客户端，关于击杀的类型映射定义
        /// </summary>
        public enum ServerNoticeType
        {
            /// <summary>
            /// Values are the bytes the server sends, and the notify methods branch on their
            /// ranges. Types 0 to 5 announce attacker and victim, and types 6 to 15 announce the
            /// attacker alone, except that ShutDown keeps the victim in the older method. Types
            /// from 100 up are equipment notices, which only OnServerNotifyBattleNoticeGod queues.
            /// </summary>
            First_Blood = 0,
            Nomal_Kill = 1,
            Double_Kill = 2,
            Triple_Kill = 3,
            Ultra_Kill = 4,
            Rampage = 5,
            Killing_Spree = 6,
            Dominating = 7,
            Mega_Kill = 8,
            Unstoppable = 9,
            Wicked_Sick = 10,
            M_M_Monster_Kill = 11,
            God_Like = 12,
            Holy_Shit = 13,
		    ShutDown = 14,
		    Aced = 15,

            /// <summary>
            /// DropSE has no case in either switch, so in OnServerNotifyBattleNoticeGod it keeps
            /// the NormalKillGod default and is queued as a God_Equip notice.
            /// </summary>
            BuySE = 100,
            GetSE=101,
            DropSE = 102,
        }

        /// <summary>
        /// 服务器和客户端，关于战斗状态的提示
        /// </summary>
        public enum CombatStateType
        {
            /// <summary>
            /// Offline has no case in OnServerNotifyCombatState and falls back to the ExitGame
            /// default there.
            /// </summary>
            Reconnect = 1,              //重连
            Offline = 2,                //掉线
            Kick = 3,                   //强制踢下线
        }

        /// <summary>
        /// Only InvisibleBoss and types 5 to 9 have branches in OnServerNotifyBossInfo;
        /// AccelerateBoss, LittleDragon and BigDragon keep the KillInvisibleBoss default there.
        /// </summary>
        public enum BossNoticeType
        {
            InvisibleBoss = 1,          //出现神秘boss
            AccelerateBoss = 2,         //宝宝即将出现
            LittleDragon = 3,           //上路大龙出现
            BigDragon = 4,              //终极大龙出现

            BossDropGodEquip = 5,       //你获得神装
            BroadDropGodEquip = 6,      //xxx获得xxx神装
            DropGodEquip = 7,           //正在掉落神装
            GodBossWarning = 8,         //神装boss神威
            CapitulateNotice = 9,       //投降公告
        }
        #endregion enum

        /// <summary>
        /// 玩家-玩家 击杀通知
        /// </summary>
        /// <param name="iAttackID">攻击者ID</param>
        /// <param name="iDefID">被杀者</param>
        /// <param name="iAttackTeamId">攻击者队伍</param>
        /// <param name="type">播报类型</param>
        internal void OnServerNotifyBattleNotice(int iAttackID, int iDefID, int iAttackTeamId, byte type)
        {
            // NormalKill is also the result for any byte outside the enum, for example 42,
            // although such types above 15 are dropped further down.
            BattleNoticeDefine.NoticeID noticeID = BattleNoticeDefine.NoticeID.NormalKill;
            ServerNoticeType serverType = (ServerNoticeType)type;
            switch (serverType)
            {
                case ServerNoticeType.First_Blood:
                    noticeID = BattleNoticeDefine.NoticeID.FirstBlood;
                    break;
                case ServerNoticeType.Nomal_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.NormalKill;
                    break;
                case ServerNoticeType.Double_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.DoubleKill;
                    break;
                case ServerNoticeType.Triple_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.TripleKill;
                    break;
                case ServerNoticeType.Ultra_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.UltraKill;
                    break;
                case ServerNoticeType.Rampage:
                    noticeID = BattleNoticeDefine.NoticeID.Rampage;
                    break;
                case ServerNoticeType.Killing_Spree:
                    noticeID = BattleNoticeDefine.NoticeID.Kill_Spree;
                    break;
                case ServerNoticeType.Dominating:
                    noticeID = BattleNoticeDefine.NoticeID.Dominating;
                    break;
                // From here the server tiers are shifted onto client IDs: Mega_Kill gives
                // Wicked_Sick, Unstoppable gives GodLike, and Wicked_Sick through Holy_Shit all
                // give HolyShit.
                case ServerNoticeType.Mega_Kill: //战神
                    noticeID = BattleNoticeDefine.NoticeID.Wicked_Sick;
                    break;
                case ServerNoticeType.Unstoppable:
                    noticeID = BattleNoticeDefine.NoticeID.GodLike;
                    break;
                case ServerNoticeType.Wicked_Sick:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShit;
                    break;
                case ServerNoticeType.M_M_Monster_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShit;
                    break;
                case ServerNoticeType.God_Like:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShit;
                    break;
                case ServerNoticeType.Holy_Shit:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShit;
                    break;
                case ServerNoticeType.ShutDown:
                    noticeID = BattleNoticeDefine.NoticeID.EndKill;
                    break;
                case ServerNoticeType.Aced:
                    noticeID = BattleNoticeDefine.NoticeID.AceKill;
                    break;
            }

            //在进入战斗后，这里传到的参数是角色InstanceId，所以要做转化成角色的OwnerId

            
            DynamicCharactor attackerActor = DynamicCharactorMgr.GetInstance().FindCharactor(iAttackID);
            // Both lookups use the raw instance IDs; an actor that is not found leaves its ID
            // unconverted.
            DynamicCharactor targetActor = DynamicCharactorMgr.GetInstance().FindCharactor(iDefID);

            if (attackerActor != null)
            {
                iAttackID = attackerActor.OwnerID;
            }

            if (targetActor != null)
            {
                iDefID = targetActor.OwnerID;
            }

            BattleNoticeContent content = null;
            // type is compared as a byte. Types 0 to 5 include the victim, and 6 to 15 drop it
            // except for ShutDown. Anything above 15, such as BuySE = 100, leaves content null, so
            // nothing is queued.
            if (type <= (byte)ServerNoticeType.Rampage)
            {
                content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, (int)noticeID, iAttackID, iDefID, iAttackTeamId);
            }
            else if (type <= (byte)ServerNoticeType.Aced)
            {
                if (type == (byte)ServerNoticeType.ShutDown)
                {
                    content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, (int)noticeID, iAttackID, iDefID, iAttackTeamId);
                }
                else
                {
                    content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, (int)noticeID, iAttackID, 0, iAttackTeamId);
                }
            }

            if (content != null)
            {
                TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
            }
        }

     
        /// <summary>
        /// 玩家-玩家 击杀通知(新)
        /// </summary>
      
        internal void OnServerNotifyBattleNoticeGod(int iAttackID, int iDefID, int iAttackTeamId, int iAttackSENum,int iDefSENum,byte type)
        {
            // Mirrors the mapping in OnServerNotifyBattleNotice but uses the God IDs, with two
            // differences: Triple_Kill, Ultra_Kill and Rampage collapse to NormalKillGod, and
            // BuySE and GetSE get their own equipment IDs.
            BattleNoticeDefine.NoticeID noticeID = BattleNoticeDefine.NoticeID.NormalKill;
            ServerNoticeType serverType = (ServerNoticeType)type;
            switch (serverType)
            {
                case ServerNoticeType.First_Blood:
                    noticeID = BattleNoticeDefine.NoticeID.FirstBloodGod;
                    break;
                case ServerNoticeType.Nomal_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.NormalKillGod;
                    break;
                case ServerNoticeType.Double_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.DoubleKillGod;
                    break;
                case ServerNoticeType.Triple_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.NormalKillGod;
                    break;
                case ServerNoticeType.Ultra_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.NormalKillGod;
                   break;
                case ServerNoticeType.Rampage:
                    noticeID = BattleNoticeDefine.NoticeID.NormalKillGod;
                    break;
                case ServerNoticeType.Killing_Spree:
                    noticeID = BattleNoticeDefine.NoticeID.KillSpreeGod;
                    break;
                case ServerNoticeType.Dominating:
                    noticeID = BattleNoticeDefine.NoticeID.DominatingGod;
                    break;
                case ServerNoticeType.Mega_Kill: //战神
                    noticeID = BattleNoticeDefine.NoticeID.WickedSickGod;
                    break;
                case ServerNoticeType.Unstoppable:
                    noticeID = BattleNoticeDefine.NoticeID.GodLikeGod;
                    break;
                case ServerNoticeType.Wicked_Sick:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShitGod;
                    break;
                case ServerNoticeType.M_M_Monster_Kill:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShitGod;
                    break;
                case ServerNoticeType.God_Like:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShitGod;
                    break;
                case ServerNoticeType.Holy_Shit:
                    noticeID = BattleNoticeDefine.NoticeID.HolyShitGod;
                    break;
                case ServerNoticeType.ShutDown:
                    noticeID = BattleNoticeDefine.NoticeID.EndKillGod;
                    break;
                case ServerNoticeType.Aced:
                    noticeID = BattleNoticeDefine.NoticeID.AceKillGod;
                    break;
                case ServerNoticeType.BuySE:
                    noticeID = BattleNoticeDefine.NoticeID.BuySuperEquip;
                    break;
                case ServerNoticeType.GetSE:
                    noticeID = BattleNoticeDefine.NoticeID.GetGodEquip;
                    break;
            }

            //在进入战斗后，这里传到的参数是角色InstanceId，所以要做转化成角色的OwnerId

            DynamicCharactor attackerActor = DynamicCharactorMgr.GetInstance().FindCharactor(iAttackID);
            DynamicCharactor targetActor = DynamicCharactorMgr.GetInstance().FindCharactor(iDefID);
            // A negative team ID is replaced by the attacker's TeamID. This runs before the
            // OwnerID conversion and uses the actor found by the original instance ID. If the
            // attacker is not found, the negative value is passed on unchanged.
            if(iAttackTeamId < 0 && attackerActor != null)
            {
                iAttackTeamId = attackerActor.TeamID;
            }

            if (attackerActor != null)
            {
                iAttackID = attackerActor.OwnerID;
            }

            if (targetActor != null)
            {
                iDefID = targetActor.OwnerID;
            }

            BattleNoticeContent content = null;
            // Unlike the older method, every type is queued. Types 0 to 5 become God_Kill with
            // both actors and both SE counts. Types 6 to 15, ShutDown included, become God_Kill
            // with victim and victim count set to 0. Anything above 15 becomes God_Equip with all
            // values.
            if (type <= (byte)ServerNoticeType.Rampage)
            {
                content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.God_Kill, (int)noticeID, iAttackID, iDefID, iAttackTeamId,iAttackSENum,iDefSENum);
            }
            else if (type <= (byte)ServerNoticeType.Aced)
            {
                content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.God_Kill, (int)noticeID, iAttackID, 0, iAttackTeamId,iAttackSENum,0);
            }
            else
            {
                content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.God_Equip, (int)noticeID, iAttackID, iDefID, iAttackTeamId, iAttackSENum, iDefSENum);
            }

            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
        }


        

        /// <summary>
        /// 战斗状态提示
        /// </summary>
        /// <param name="instanceId">播报者的instanceId</param>
        /// <param name="type">播报类型</param>
        internal void OnServerNotifyCombatState(int instanceId, byte type)
        {
            // ExitGame is the default, so Kick, Offline and any unknown byte all produce it; only
            // Reconnect gives a different notice.
            BattleNoticeDefine.NoticeID id = BattleNoticeDefine.NoticeID.ExitGame;

            int roleId = instanceId;

            CombatStateType eType = (CombatStateType)type;
            switch (eType)
            {
                case CombatStateType.Reconnect:
                    id = BattleNoticeDefine.NoticeID.Reconnect;
                    break;
                case CombatStateType.Kick:
                    id = BattleNoticeDefine.NoticeID.ExitGame;
                    break;
            }

            //这里同上面那个方法的问题，需要转化

            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(instanceId);
            // roleId stays the raw instanceId when no actor is found.
            if (actor != null)
            {
                roleId = actor.OwnerID;
            }

            // Uses the four-argument Kill constructor, with the role as the subject and 0 for the
            // other actor.
            BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, (int)id, roleId, 0);
            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
        }

        /// <summary>
        /// Boss公告信息
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="type"></param>
        internal void OnServerNotifyBossInfo(int instanceId, byte type)
        {
            // Types with no branch below, including AccelerateBoss, LittleDragon, BigDragon and
            // unknown bytes, announce this default.
            BattleNoticeDefine.NoticeID id = BattleNoticeDefine.NoticeID.KillInvisibleBoss;


            if (type == (byte)BossNoticeType.InvisibleBoss)
            {
                id = BattleNoticeDefine.NoticeID.KillInvisibleBoss;
            }
            else if (type == (byte)BossNoticeType.BossDropGodEquip)
            {
                id = BattleNoticeDefine.NoticeID.BossDropGodEquip;
            }
            else if (type == (byte)BossNoticeType.BroadDropGodEquip)
            {
                id = BattleNoticeDefine.NoticeID.BroadDropGodEquip;
            }
            else if (type == (byte)BossNoticeType.DropGodEquip)
            {
                id = BattleNoticeDefine.NoticeID.DropGodEquip;
            }
            else if (type == (byte)BossNoticeType.GodBossWarning)
            {
                id = BattleNoticeDefine.NoticeID.GodBossWarning;
            }
            else if(type == (byte)BossNoticeType.CapitulateNotice)
            {
                id = BattleNoticeDefine.NoticeID.CapitulateNotice;
                // Pending notices are cleared before the surrender notice is added, so it is the
                // only entry left in the queue at that point.
                TSingleton<BattleNoticeMgr>.GetInstance().ClearNoticeQueue();
            }

            // Only the ID is passed; instanceId takes no part in building the notice.
            BattleNoticeContent content = new BattleNoticeContent((int)id);

            TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
        }

        /// <summary>
        /// Public entry to the event subscriptions; no spawn, respawn or death notice comes from
        /// this class until it is called, and Dispose undoes it.
        /// </summary>
        public void BattleNoticePVPInit()
        {
            Init();
        }

        public void Dispose()
        {
            // Each removal builds a new EventHandler over the same method and this instance.
            // Delegates with the same target and method compare equal, which lets an
            // equality-based manager match them to those added in Init.
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().RemoveEventListener(selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventDefine.ELE_ACTOR_SPAWN, new System.EventHandler<System.EventArgs>(OnNotifyActorSpawn));
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().RemoveEventListener(selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventDefine.ELE_ACOTR_RESPAWN, new System.EventHandler<System.EventArgs>(OnNotifyActorRespawn));
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().RemoveEventListener(selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventDefine.ELE_ACTOR_DEAD, new System.EventHandler<System.EventArgs>(OnNotifyActorDead));
        }

        private void Init()
         {
            // Spawn and respawn share the same building check, so a group building is announced on
            // its first spawn and again on each respawn.
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().AddEventListener(selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventDefine.ELE_ACTOR_SPAWN,new System.EventHandler<System.EventArgs>(OnNotifyActorSpawn));
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().AddEventListener(selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventDefine.ELE_ACOTR_RESPAWN, new System.EventHandler<System.EventArgs>(OnNotifyActorRespawn));
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().AddEventListener(selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventDefine.ELE_ACTOR_DEAD,new System.EventHandler<System.EventArgs>(OnNotifyActorDead));
        }

        private void OnNotifyActorSpawn(System.Object raise, System.EventArgs e)
        {
            DynamicCharactor host = raise as DynamicCharactor;
            // Returns for senders that are not characters and for actors without static data,
            // before any role type is read.
            if (host == null || host.staticData == null)
            {
                return;
            }

            // Only buildings whose sub-type is BUILDING_Group are announced. Notice 10059 carries
            // the building's own InstanceID, not an OwnerID, together with its team.
            if (host.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.BUILDING && host.staticData.SubRoleType == CharactorDataDefine.EACTORACTIONTYPE.BUILDING_Group)
            {
               
                int iBossInstanceId = host.InstanceID;
                int iTargetTeam = host.TeamID;
                BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10059, iBossInstanceId, 0, iTargetTeam);
                TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
            }
        }

        private void OnNotifyActorRespawn(System.Object raise, System.EventArgs e)
        {
            DynamicCharactor host = raise as DynamicCharactor;
            if (host == null || host.staticData == null)
            {
                return;
            }

            // Same check and notice as OnNotifyActorSpawn, so the building is announced again each
            // time it respawns.
            if (host.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.BUILDING && host.staticData.SubRoleType == CharactorDataDefine.EACTORACTIONTYPE.BUILDING_Group)
            {
                int iBossInstanceId = host.InstanceID;
                int iTargetTeam = host.TeamID;
                BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10059, iBossInstanceId, 0, iTargetTeam);
                TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
            }
        }
        private void OnNotifyActorDead(System.Object raise, System.EventArgs e)
        {
            // Mode is checked first, so outside PVP the handler returns before the event arguments
            // are cast.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
            {
                return;
            }
            DynamicCharactor host = raise as DynamicCharactor;
            DeadEventArgs args = e as DeadEventArgs;

            int iAttackID = args.iAttackActorID;
            int iDeadID = args.iDeadActorID;
            int iAttackerTeam = args.iAttackerTeam;

            // Deaths caused by the actor itself, or credited to its owner's ID, produce no notice.
            if (iAttackID == host.InstanceID || iAttackID == host.OwnerID)
            {
                return;
            }

            // Attacker and victim are converted to OwnerID when found, so an owned unit's kill is
            // credited to its owner.
            DynamicCharactor attackerActor = DynamicCharactorMgr.GetInstance().FindCharactor(iAttackID);
            DynamicCharactor targetActor = DynamicCharactorMgr.GetInstance().FindCharactor(iDeadID);
            if (attackerActor != null)
            {
                iAttackID = attackerActor.OwnerID;
            }
            if (targetActor != null)
            {
                iDeadID = targetActor.OwnerID;
            }

			
            // Only monster deaths are announced here, with 10013. Hero deaths are not handled by
            // this handler; this class queues PVP kill notices through the server notify methods
            // instead.
            if (host.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER)
            {
                    BattleNoticeContent content = new BattleNoticeContent(BattleNoticeDefine.TypeDefine.Kill, 10013, iAttackID, iDeadID, iAttackerTeam);
                    TSingleton<BattleNoticeMgr>.GetInstance().AddNotice(content);
             }
		
        }
    }
}
