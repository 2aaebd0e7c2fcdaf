/*
 * Decodes an honor list for the local player or friends, followed by a type code, and hands both
 * to PlayerHonorSystem's friend manager. Entries here carry no icon or server id from the wire.
 * The server id is filled in locally while each entry is read. Invoke casts the type to
 * HonorTypeDefine, passes the list on and then empties it.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyHonorRev : AutoIReceriver<NotifyHonorRev>
    {
        short                   m_stPlayerCount;
        int                     m_iTotalTimes;
        int                     type;
        List<PlayerHonorInfo> m_listInfos = new List<PlayerHonorInfo>();
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            m_listInfos.Clear();

            try
            {
                // A short count; zero or a negative value reads no entries, but the trailing type
                // is still read after the loop.
                m_stPlayerCount = mRev.ReadShort();
                for (int i = 0; i < m_stPlayerCount; i++)
                {
                    PlayerHonorInfo info = new PlayerHonorInfo();

                    info.PlayerID = mRev.ReadInt();
                    // Uses only local data and consumes nothing from the stream, so it does not
                    // disturb the field order.
                    info.ServerID = _GetFriendServerId(info.PlayerID);
                    info.Honor = mRev.ReadInt();

                    info.HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(info.Honor);

                    info.HonorRank = mRev.ReadInt();
                    info.WinTimes = mRev.ReadInt();

                    m_iTotalTimes = mRev.ReadInt();

                    // Derived loss count: a total of 12 with 5 wins gives 7.
                    info.LoseTimes = m_iTotalTimes - info.WinTimes;

                    info.HonorRandChangedValue = mRev.ReadInt();
                    info.PlayerName = mRev.ReadBString();
                    info.HeadFrameID = mRev.ReadInt();
                    info.CountryID = mRev.ReadInt();

                    m_listInfos.Add(info);
                }

                // The type follows all entries, so it is known only after the whole list has been
                // parsed.
                type = mRev.ReadShort();
            }
            catch(Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PlayerHonorSystem>.GetInstance().friendMgr.OnServerNotifyUpdateHonorInfo((HonorTypeDefine)type, m_listInfos);

            m_listInfos.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        /// <summary>
        /// When charId is the logged-in character, returns that user's server id. Otherwise returns
        /// the friend's BelongServerID. A character with no friend data gives 0.
        /// </summary>
        private Int32 _GetFriendServerId(Int32 charId)
        {
            Int32 id = 0;

            if (TSingleton<UserData>.GetInstance().charId != charId)
            {
                FriendData data = FriendSystem.Instance.GetFriendData(charId);

                if (data == null)
                {
                    return 0;
                }

                id = data.BelongServerID;
            }
            else
            {
                id = TSingleton<UserData>.GetInstance().serverId;
            }

            return id;
        }

        #endregion
    }
}
