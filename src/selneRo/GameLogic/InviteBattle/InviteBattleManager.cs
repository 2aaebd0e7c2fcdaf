/*
 * Holds the pending battle invites in a singleton created lazily and mirrors their count into a
 * TSimpleNotifier that callers can observe. Adding, removing and replacing the list each change
 * the list first and then refresh the count through _UpdateInviteBattleCount. Dispose disposes and
 * clears every entry but leaves the notifier at its last value.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.DataManager.InviteBattle;

namespace selneRo.GameLogic.InviteBattle
{
    class InviteBattleManager : IDisposable
    {
        private static InviteBattleManager _instance;
        private List<InviteBattleData> _listInvite = new List<InviteBattleData>();
        private TSimpleNotifier<int> _inviteBattleCount = new TSimpleNotifier<int>(0);

        public static InviteBattleManager Instance
        {
            get
            {
                // Created on first access and then reused; Dispose does not reset this field.
                if (_instance == null)
                {
                    _instance = new InviteBattleManager();
                }
                return _instance;
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < _listInvite.Count; i++)
            {
                _listInvite[i].Dispose();
            }
            _listInvite.Clear();
        }

        /// <summary>
        /// 添加一个邀请
        /// </summary>
        internal void AddInvite(InviteBattleData invateData)
        {
            // A null invite is ignored; entries sharing a CharID are all kept.
            if (invateData == null)
                return;
            _listInvite.Add(invateData);
            _UpdateInviteBattleCount();
        }

        /// <summary>
        /// 移除一个邀请
        /// </summary>
        internal void RemoveInvite(int iCharId)
        {
            // Find returns the first invite with this CharID, so only one entry is removed per
            // call; the removed entry is not disposed.
            InviteBattleData inviteBattletData = _listInvite.Find((InviteBattleData data) =>
            {
                return data.CharID == iCharId;
            });

            if (inviteBattletData != null)
            {
                _listInvite.Remove(inviteBattletData);
                // The count refreshes only when something was actually removed.
                _UpdateInviteBattleCount();
            }
        }

        /// <summary>
        /// 刷新邀请列表
        /// </summary>
        internal void UpdateInviteList(List<InviteBattleData> inviteList)
        {
            if (inviteList == null)
                return;
            // The old entries are dropped without Dispose, unlike in Dispose. The notifier is
            // refreshed right after clearing, so an empty list resets it to zero.
            _listInvite.Clear();
            _UpdateInviteBattleCount();

            // Each entry goes through AddInvite, so nulls are skipped and the count is set once
            // per added entry: 1, 2, 3 for three invites after the reset to 0.
            for (int i = 0; i < inviteList.Count; i++)
            {
                AddInvite(inviteList[i]);
            }
        }

        /// <summary>
        /// 更新邀请人数
        /// </summary>
        private void _UpdateInviteBattleCount()
        {
            _inviteBattleCount.Value = _listInvite.Count;
        }

        /// <summary>
        /// 邀请列表
        /// </summary>
        public List<InviteBattleData> InviteList
        {
            // Returns the live list; changes made through it bypass the count update.
            get { return _listInvite; }
        }

        /// <summary>
        /// 邀请数量监听器
        /// </summary>
        public TSimpleNotifier<int> InviteBattleCount
        {
            get { return _inviteBattleCount; }
        }
    }
}
