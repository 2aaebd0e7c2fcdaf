using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.DataManager.Friend
{
    /// <summary>
    /// Invitations to join a team, a room or a league match. m_listMsgInvite holds the ones still
    /// to answer; a second list keeps every invitation so the team answered can still be read.
    /// </summary>
    public class MsgInviteDataMgr : TSingleton<MsgInviteDataMgr>, IDisposable
    {
        /// <summary>
        /// Seconds an unanswered invitation stays in the list.
        /// </summary>
        private const float INVITE_VALID_TIME = 60f;

        public struct MsgInviteData
        {
            public int _teamID;
            public int _honor;
            public int _teamnerId;
            public int teamerServerID;
            public int _teamnerLv;
            public string _teamnerName;
            public int _teamnerIcon;
            public int _combatType;
            public int _teamnerHeadFrame;
            public string _roomPassword;
            public CombatMapMode mapMode;
            public CombatTeamMode teamMode;
            /// <summary>
            /// Time.realtimeSinceStartup when the invitation arrived.
            /// </summary>
            public float _receiveTime;
        }

        public List<MsgInviteData> m_listMsgInvite = new List<MsgInviteData>();
        private List<MsgInviteData> m_listMsgInviteAll = new List<MsgInviteData>();

        /// <summary>
        /// Leader of the team this player is in, or whose invitation he answered.
        /// </summary>
        public int CurTeamnerId { get; set; }

        /// <summary>
        /// The player the last invitation answer was about.
        /// </summary>
        public int CurResponseFriendId { get; set; }

        /// <summary>
        /// True after this player accepted an invitation.
        /// </summary>
        public bool InviteResponseAgree { get; set; }

        /// <summary>
        /// A newer invitation from the same player replaces the older one.
        /// </summary>
        public void AddData(MsgInviteData data)
        {
            data._receiveTime = Time.realtimeSinceStartup;
            _AddOrReplace(m_listMsgInvite, data);
            _AddOrReplace(m_listMsgInviteAll, data);
        }

        /// <summary>
        /// Past the end the data returned has team id -1.
        /// </summary>
        public MsgInviteData GetDataFromIdx(int idx)
        {
            if (idx >= 0 && idx < m_listMsgInvite.Count)
            {
                return m_listMsgInvite[idx];
            }
            return _NoData();
        }

        /// <summary>
        /// Looks in every invitation received, answered or not; team id and combat type are -1
        /// when none came from that player.
        /// </summary>
        public MsgInviteData GetDataAllFromCharId(int charId)
        {
            int index = m_listMsgInviteAll.FindIndex(data => data._teamnerId == charId);
            if (index >= 0)
            {
                return m_listMsgInviteAll[index];
            }
            return _NoData();
        }

        /// <summary>
        /// Drops the invitation from the list to answer.
        /// </summary>
        public void RemoveMsg(int charId)
        {
            if (m_listMsgInvite.RemoveAll(data => data._teamnerId == charId) > 0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDelInviteGroupInfo, charId);
            }
        }

        public void RemoveMsgAllList(int charId)
        {
            m_listMsgInviteAll.RemoveAll(data => data._teamnerId == charId);
        }

        /// <summary>
        /// Drops the invitations left unanswered longer than INVITE_VALID_TIME.
        /// </summary>
        public void ClearOutTimeInfo()
        {
            float now = Time.realtimeSinceStartup;
            if (m_listMsgInvite.RemoveAll(data => now - data._receiveTime > INVITE_VALID_TIME) > 0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDelInviteGroupInfo, 0);
            }
        }

        public void Dispose()
        {
            m_listMsgInvite.Clear();
            m_listMsgInviteAll.Clear();
            CurTeamnerId = 0;
            CurResponseFriendId = 0;
            InviteResponseAgree = false;
        }

        private static void _AddOrReplace(List<MsgInviteData> list, MsgInviteData data)
        {
            int index = list.FindIndex(item => item._teamnerId == data._teamnerId);
            if (index >= 0)
            {
                list[index] = data;
            }
            else
            {
                list.Add(data);
            }
        }

        private static MsgInviteData _NoData()
        {
            MsgInviteData data = new MsgInviteData();
            data._teamID = -1;
            data._combatType = -1;
            return data;
        }
    }
}
