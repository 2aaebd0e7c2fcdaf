/*
 * Keeps a roster of nearby players, keyed by character id, in one shared singleton, and turns it
 * into near-field and combat-server packets. Players enter through AddNearCharInfo or
 * AddProxyNearCharInfo and are marked ready through SetReady. Each change made through
 * AddNearCharInfo, SetReady or the removals is pushed to the registered listeners as a read-only
 * list that puts the proxy first. The match runs in a fixed order. StartGame calls SendTeamInfo,
 * which gives each player a team id. CheckPVPReady sends the ready packet. PVPStart gives each
 * player an actor id and reads the team ids to choose spawns. CheckPVPLoaded sends the start
 * packet and then calls InitHeroAttr, which uses those actor ids.
 */
using System;
using System.Collections.Generic;

using xGameUtility;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.NearData;

using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using UnityEngine.Events;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Singleton roster holder; Dispose resets its state so the same instance can be reused.
    /// </summary>
    public class NearFieldServer : TSingleton<NearFieldServer>, IDisposable
    {
        public NearFieldServer()
        {
            // Roster keyed by charId, so at most one entry exists per character.
            m_nearCharDict = new Dictionary<int, NearCharInfo>();
        }

        public void Dispose()
        {
            // Clears the roster and drops every listener; proxy id 0 is what AddProxyNearCharInfo
            // reads as no proxy set.
            m_nearCharDict.Clear();
            m_acNearListChangedCallback = null;

            mProxyCharId = 0;
        }

        public void SetProxyCharId(int iproxyCharId)
        {
            mProxyCharId = iproxyCharId;
        }

        public void SendUserInfo()
        {
            // Announces this client's peer id, char id, name and head to nearby peers over the
            // near-field protocol.
            TSingleton<NetManager>.GetInstance().SendToNearProtcol(
                (short)xGame.Unisdk.SDK.EProtocolNear.PI_NEW_SEND_USERINFO,
                TSingleton<NearFieldManager>.GetInstance().PeerId(),
                TSingleton<UserData>.GetInstance().charId,
                TSingleton<UserData>.GetInstance().charName,
                TSingleton<UserData>.GetInstance().charHead
                );
        }

        public void SendProxyInfo()
        {
            // Reads the proxy id through the singleton accessor rather than the field.
            TSingleton<NetManager>.GetInstance().SendToNearProtcol(
                (short)xGame.Unisdk.SDK.EProtocolNear.PI_NEW_SEND_PROXYINFO,
                TSingleton<NearFieldServer>.GetInstance().GetProxyCharId()
                );
        }

        public void SendTeamInfo()
        {
            // Team ids start at 1 and rise once per entry in dictionary enumeration order, so each
            // player gets a team of their own; three players get teams 1, 2 and 3.
            byte iTeamID = 1;
            foreach (var pair in m_nearCharDict)
            {
                pair.Value.teamId = iTeamID;
                ++iTeamID;
            }

            // Snapshots the roster into an array and sends the whole array as one payload element.
            NearCharInfo[] nearChars = new NearCharInfo[m_nearCharDict.Count];
            m_nearCharDict.Values.CopyTo(nearChars, 0);
            // Tagged with the local player's team id and a mask made of LOGO_XGAME_BIT with its
            // low bit set, like the other combat packets here.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                (short)EPVN_COMBAT_PROTOCOL.PKT_CL_TEAMINFO,
                new object[] { nearChars },
                TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID,
                (short)LOGOMASK.LOGO_XGAME_BIT | 1
                );
        }

        public int GetProxyCharId()
        {
            return mProxyCharId;
        }

        public void StartGame()
        {
            // With zero or one entries nothing is sent and no team ids are assigned.
            int playerCount = m_nearCharDict.Count;
            if (playerCount <= 1)
            {
                // 单机测试模式
                return;
            }

            // 最后所有人都点击了开始游戏才发送组队包
            foreach (var pair in m_nearCharDict)
            {
                // Any player not yet ready aborts without sending, so the method can be called
                // again after each readiness change and only a call made when all are ready goes
                // on.
                if (pair.Value.ready == false)
                {
                    return;
                }
            }

            SendTeamInfo();
        }

        public void CheckPVPReady()
        {
            // Waits until every entry has hasConfigHero set; an empty roster passes the loop and
            // sends an empty array.
            foreach (var pair in m_nearCharDict)
            {
                if (pair.Value.hasConfigHero == false)
                {
                    return;
                }
            }

            NearCharInfo[] nearChars = new NearCharInfo[m_nearCharDict.Count];
            m_nearCharDict.Values.CopyTo(nearChars, 0);
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                (short)EPVN_COMBAT_PROTOCOL.PKT_CL_READY,
                new object[] { nearChars },
                TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID,
                (short)LOGOMASK.LOGO_XGAME_BIT | 1
                );
        }

        public void PVPStart()
        {
            List<selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.CharactorCreateInfo> createInfos 
                = new List<selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.CharactorCreateInfo>();
            // Actor ids start at 1 and follow dictionary order; each one is written back to
            // instanceId, which InitHeroAttr later uses to address the player.
            int iActorId = 1;

            foreach (var pair in m_nearCharDict)
            {
                pair.Value.instanceId = iActorId;

                selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.CharactorCreateInfo createInfo = new selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.CharactorCreateInfo();
                createInfo.mActorId = iActorId;
                createInfo.mRoleId = pair.Value.roleId;
                createInfo.mTeamId = pair.Value.teamId;
                // Team 1 gets spawn 1 and respawn 3; every other team id, such as 2, 3, or 0 if
                // SendTeamInfo never ran, gets spawn 2 and respawn 4.
                if (pair.Value.teamId == 1)
                {
                    createInfo.mSpawnId = 1;
                    createInfo.mRespawnID = 3;
                }
                else
                {
                    createInfo.mSpawnId = 2;
                    createInfo.mRespawnID = 4;
                }
                // The player's role instance id goes out as the depot role id.
                createInfo.mDepotRoleID = pair.Value.roleInsId;
                createInfos.Add(createInfo);

                ++iActorId;
            }


            // 测试召唤小兵
            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 16000, mTeamId = 1, mSpawnId = 29, mRespawnID = 29, mDepotRoleID = 0 });
            // The nine fixed entries that follow continue the actor numbering from the roster;
            // with two players they take actor ids 3 through 11. Each has spawn equal to respawn
            // and depot id 0, and they split into teams 1, 2 and 3.
            ++iActorId;
            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 17000, mTeamId = 2, mSpawnId = 30, mRespawnID = 30, mDepotRoleID = 0 });
            ++iActorId;

            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 10000, mTeamId = 1, mSpawnId = 9, mRespawnID = 9, mDepotRoleID = 0 });
            ++iActorId;
            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 11000, mTeamId = 2, mSpawnId = 10, mRespawnID = 10, mDepotRoleID = 0 });
            ++iActorId;

            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 14000, mTeamId = 1, mSpawnId = 13, mRespawnID = 13, mDepotRoleID = 0 });
            ++iActorId;
            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 15000, mTeamId = 2, mSpawnId = 14, mRespawnID = 14, mDepotRoleID = 0 });
            ++iActorId;

            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 61000, mTeamId = 3, mSpawnId = 25, mRespawnID = 25, mDepotRoleID = 0 });
            ++iActorId;
            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 61001, mTeamId = 3, mSpawnId = 26, mRespawnID = 26, mDepotRoleID = 0 });
            ++iActorId;
            // The last fixed entry has no increment after it because iActorId is not read again.
            createInfos.Add(new CharactorHelper.CharactorCreateInfo { mActorId = iActorId, mRoleId = 61003, mTeamId = 3, mSpawnId = 28, mRespawnID = 28, mDepotRoleID = 0 });

            // The whole create-info list goes as a single payload element.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                (short)EPVN_COMBAT_PROTOCOL.PKT_PVP_START_CLIENT,
                new object[] { createInfos },
                TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID,
                (short)LOGOMASK.LOGO_XGAME_BIT | 1
                );
        }


        /// <summary>
        /// Looks up each player's team in the remote combat data and returns on the first team that
        /// has not finished loading. With an empty roster the start packet is sent at once.
        /// </summary>
        public void CheckPVPLoaded()
        {
            foreach (var pair in m_nearCharDict)
            {
                CombatTeamInfo combatTeamInfo;

                TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(pair.Value.teamId, out combatTeamInfo);
                if (combatTeamInfo.IsAllLoadingComplete == false)
                    return;
            }

            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                (short)EPVP_COMBAT_PROTOCOL.PKT_CL_START,
                (object[])null,
                TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID,
                (short)LOGOMASK.LOGO_XGAME_BIT | 1
                );

            // Runs only after the start packet has been queued.
            InitHeroAttr();
        }

        public void InitHeroAttr()
        {
            foreach (var pair in m_nearCharDict)
            {
                // For each player, asks the server to set ACTORDATA_LEVEL to 150 on the actor
                // whose id PVPStart stored in instanceId.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                    (short)EPVP_COMBAT_PROTOCOL.PKT_CL_ACTORDATACHANGERREQ,
                    new object[] { pair.Value.instanceId, CharactorDataDefine.EACTORDATA.ACTORDATA_LEVEL, 150 },
                    TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID,
                    (short)LOGOMASK.LOGO_XGAME_BIT | 1
                    );
            }
        }

        /// <summary>
        /// Counter for summoned instance ids. The first SpawnSolder call uses 20 and the next 21.
        /// Dispose does not reset it.
        /// </summary>
        int mInstanceID = 20;

        public void SpawnSolder(int roldId, int teamId, int spawnId)
        {

            // Unlike the other combat packets, this one passes 0 for both the team id and the
            // mask.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)(EPVP_COMBAT_PROTOCOL.PKT_PVP_SUMMON_MINION_ACK), new object[] { mInstanceID++, roldId, teamId, spawnId }, 0, 0);

        }

        public void SendReady(bool bReady)
        {
            // Both branches send the same packet with this client's char id and differ only in the
            // flag byte, 1 for ready and 0 for not.
            if (bReady)
            {
                TSingleton<NetManager>.GetInstance().SendToNearProtcol(
                        (short)xGame.Unisdk.SDK.EProtocolNear.PI_NEW_SEND_INTEAM_READY,
                        TSingleton<UserData>.GetInstance().charId,
                        (byte)1
                        );
            }
            else
            {
                TSingleton<NetManager>.GetInstance().SendToNearProtcol(
                        (short)xGame.Unisdk.SDK.EProtocolNear.PI_NEW_SEND_INTEAM_READY,
                        TSingleton<UserData>.GetInstance().charId,
                        (byte)0
                        );
            }
        }

        public void SetReady(int charId, bool bReady)
        {
            // An unknown charId is ignored and no listener is notified.
            if (m_nearCharDict.ContainsKey(charId))
            {
                m_nearCharDict[charId].ready = bReady;
                _NotifyNearListChanged();
            }
        }

        public void AddNearListChangedCallback(UnityAction<IList<NearCharInfo>> callback)
        {
            // Assigns the first callback directly and combines later ones into a multicast
            // delegate.
            if (m_acNearListChangedCallback == null)
            {
                m_acNearListChangedCallback = callback;
            }
            else
            {
                m_acNearListChangedCallback += callback;
            }
        }

        public void RemoveNearListChangedCallback(UnityAction<IList<NearCharInfo>> callback)
        {
            if (m_acNearListChangedCallback != null)
            {
                // Removing the last subscribed callback leaves the field null, which the notify
                // step checks.
                m_acNearListChangedCallback -= callback;
            }
        }

        private void _NotifyNearListChanged()
        {
            if (m_acNearListChangedCallback != null)
            {
                // Delegates are immutable, so iterating this snapshot means a listener that
                // subscribes or unsubscribes during notification does not change the current
                // round. All listeners receive the same list instance.
                Delegate[] invocation = m_acNearListChangedCallback.GetInvocationList();
                IList<NearCharInfo> nearCharsList = GetNearCharList();
                for (int i = 0; i < invocation.Length; i++)
                {
                    ((UnityAction<IList<NearCharInfo>>)invocation[i]).Invoke(nearCharsList);
                }
            }
        }

        public IList<NearCharInfo> GetNearCharList()
        {
            // Puts the proxy entry first when present, then the rest in dictionary order; proxy 7
            // with entries 3, 7 and 9 yields [7, 3, 9].
            List<NearCharInfo> list = new List<NearCharInfo>();

            if (m_nearCharDict.ContainsKey(mProxyCharId))
            {
                list.Add(m_nearCharDict[mProxyCharId]);
            }

            foreach (KeyValuePair<int, NearCharInfo> kp in m_nearCharDict)
            {
                if (kp.Key != mProxyCharId)
                    list.Add(kp.Value);
            }

            // The wrapper blocks adding or removing items, but the NearCharInfo objects are the
            // roster's own, so changing their fields changes the roster.
            return list.AsReadOnly();
        }

        public void AddNearCharInfo(NearCharInfo nearChar)
        {
            // Uses the indexer, so a repeated charId replaces the old entry instead of throwing.
            // Listeners are notified in every case.
            m_nearCharDict[nearChar.charId] = nearChar;
            _NotifyNearListChanged();
        }

        public void RemoveNearCharInfo(int charId)
        {
            // Listeners are notified even when the charId was not in the roster.
            m_nearCharDict.Remove(charId);
            _NotifyNearListChanged();
        }

        public void RemoveNearCharInfo(string peerId)
        {
            // Removes only the first entry with a matching peerId and notifies only then. The
            // break right after Remove stops the loop from enumerating a dictionary that has just
            // been modified.
            foreach (var kp in m_nearCharDict)
            {
                if (kp.Value.peerId == peerId)
                {
                    m_nearCharDict.Remove(kp.Key);
                    _NotifyNearListChanged();
                    break;
                }
            }
        }

        public NearCharInfo GetNearCharInfo(int charId)
        {
            if (m_nearCharDict.ContainsKey(charId))
            {
                return m_nearCharDict[charId];
            }
            return null;
        }

        /// <summary>
        /// Linear scan that returns the first match or null; the same holds for the char-name
        /// lookup below.
        /// </summary>
        public NearCharInfo GetNearCharInfoByPeerId(string peerId)
        {
            foreach (var kp in m_nearCharDict)
            {
                if (kp.Value.peerId == peerId)
                {
                    return kp.Value;
                }
            }
            return null;
        }

        public NearCharInfo GetNearCharInfoByCharName(string charName)
        {
            foreach (var kp in m_nearCharDict)
            {
                if (kp.Value.charName == charName)
                {
                    return kp.Value;
                }
            }
            return null;
        }

        public void AddProxyNearCharInfo(string name, int headId)
        {
            // Adds a proxy entry only when a positive proxy id is set and has no entry yet. The
            // given name serves as both peerId and charName. Unlike AddNearCharInfo, it does not
            // notify listeners.
            if (mProxyCharId > 0 && !m_nearCharDict.ContainsKey(mProxyCharId))
            {
                NearCharInfo nearCharInfo = new NearCharInfo();
                nearCharInfo.peerId = name;
                nearCharInfo.charId = mProxyCharId;
                nearCharInfo.charName = name;
                nearCharInfo.hasConfigHero = false;
                nearCharInfo.ready = false;
                nearCharInfo.headId = headId;
                m_nearCharDict[mProxyCharId] = nearCharInfo;
            }
        }

        #region private field

        /// <summary>
        /// Zero means no proxy is set.
        /// </summary>
        private int mProxyCharId;
        private Dictionary<int, NearCharInfo> m_nearCharDict;
        /// <summary>
        /// Multicast listener delegate; null when nobody is subscribed.
        /// </summary>
        private UnityAction<IList<NearCharInfo>> m_acNearListChangedCallback;

        #endregion

        /// <summary>
        /// Plain stored value; nothing in this class reads it.
        /// </summary>
        public string CurJoinPeerId
        {
            get { return _curJoinPeerId; }
            set { _curJoinPeerId = value; }
        }

        private string _curJoinPeerId = null;

        public void EndGame()
        {
            //测試專用
            if (TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value == 0)
            {
                // Runs only when WinTeam holds 0 and reports the local player's team as the
                // winner. It raises the combat-end event first, then loads the reporter data for
                // the current combat id, stores it on LevelInfoManager, rewrites it and raises the
                // reporter notification with it.
                PvnCombatEndArgs arg = TEventArgs<PvnCombatEndArgs>.AutoCreate();
                arg.winTeam = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;

                // Captured by the RESULT lambda below.
                int iResoult = 1;

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_PVNCOMBAT_END, null, arg);

                int iCombatId = TSingleton<CombatDataRemoteManager>.GetInstance().combatId;
                TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData = TSingleton<CombatReporterDataManager>.GetInstance().GetCombatReporterData(iCombatId);
                // Each lambda ignores the current value and returns a constant, so kill, death,
                // assist and gold totals become 0 and RESULT becomes 1.
                TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue(COMBAT_REPORTER_EDATA.KILL_TOTAL, (int current) => { return 0; });
                TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue(COMBAT_REPORTER_EDATA.DEAD_TOTAL, (int current) => { return 0; });
                TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue(COMBAT_REPORTER_EDATA.ASSIST_TOTAL, (int current) => { return 0; });
                TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue(COMBAT_REPORTER_EDATA.GOLD_TOTAL, (int current) => { return 0; });
                TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue(COMBAT_REPORTER_EDATA.RESULT, (int current) => { return iResoult; });

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, null, TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData);
            }
        }
    }
}
