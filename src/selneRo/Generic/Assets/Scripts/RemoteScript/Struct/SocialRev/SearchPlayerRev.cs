/*
 * Decodes a player search reply into a list of FriendData records and hands the list to the friend
 * system. Read builds the list from a one-byte count followed by that many records in a fixed
 * order. Invoke passes the list on and then drops the reference, so each Invoke needs a fresh Read
 * before it.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev
{
    class SearchPlayerRev : AutoIReceriver<SearchPlayerRev>, IReceriver
    {
        private List<FriendData> searchList;

        public SearchPlayerRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            // A new list for each Read keeps the results of earlier searches out of this one.
            // After a read error, the partly filled list stays until the next Read.
            searchList = new List<FriendData>();

            try
            {
                int playerCount = mRev.ReadByte();
                for (int i = 0; i < playerCount; i++)
                {
                    FriendData data = new FriendData();
                    data.CharID = mRev.ReadInt();
                    data.BelongServerID = mRev.ReadShort();
					data.GodValue = mRev.ReadInt();
                    data.CharIcon = mRev.ReadInt();
                    data.CurrentStatus = (FriendStatus)mRev.ReadByte();
                    // Each string arrives as a short length followed by that many bytes, which
                    // ReadFixedString consumes.
                    int friendNameLength = mRev.ReadShort();
                    data.FriendName = mRev.ReadFixedString(friendNameLength);
                    int serverNameLength = mRev.ReadShort();
                    data.BelongServer = mRev.ReadFixedString(serverNameLength);
                    data.Level = mRev.ReadShort();
                    data.HonorValue = mRev.ReadShort();
					data.HeadFrame = mRev.ReadInt();
                    data.CountryID = mRev.ReadInt();
                    searchList.Add(data);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            FriendSystem.Instance.UpdateSearchList(searchList);
            searchList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
