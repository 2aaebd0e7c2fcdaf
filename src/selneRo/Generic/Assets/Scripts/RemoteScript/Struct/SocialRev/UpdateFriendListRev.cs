/*
 * Decodes the full friend list, replaces the friend system's copy with it, and then raises the UI
 * event that announces the update. Read builds a fresh list from a one-byte count and that many
 * records. Invoke consumes the list and clears the field. The update call runs before the event,
 * so handlers that query the friend system during the event see the new list.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev
{
    class UpdateFriendListRev : AutoIReceriver<UpdateFriendListRev>, IReceriver
    {
        private List<FriendData> friendList;

        public UpdateFriendListRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            friendList = new List<FriendData>();

            try
            {
                int friendCount = mRev.ReadByte();

                // Each record is read in strict wire order. Adding or moving a field shifts every
                // later read in this record and in all following records.
                for (int i = 0; i < friendCount; i++)
                {
                    FriendData data = new FriendData();
                    data.CharID = mRev.ReadInt();
                    data.BelongServerID = mRev.ReadShort();
                    data.ladderValue = mRev.ReadInt();
                    data.CooperateCombatCount = mRev.ReadInt();
                    data.CurrentStatus = (FriendStatus)mRev.ReadByte();
                    data.CharIcon = mRev.ReadInt();

                    int friendNameLength = mRev.ReadShort();
                    data.FriendName = mRev.ReadFixedString(friendNameLength);
                    int serverNameLength = mRev.ReadShort();
                    data.BelongServer = mRev.ReadFixedString(serverNameLength);

                    data.Level = mRev.ReadShort();
                    data.HonorValue = mRev.ReadShort();
                    data.IsChecked = mRev.ReadByte();
					data.HeadFrame = mRev.ReadInt();
                    data.CountryID = mRev.ReadInt();

                    // After the country come obID, the corps icon id and the corps server id. Two
                    // length-prefixed strings follow, stored as FaceBookName and FaceBookIcon.
                    data.obID = mRev.ReadInt();
                    data.corpsIconID = mRev.ReadInt();
                    data.corpsServerID = mRev.ReadShort();
                    int faceBookNameLength = mRev.ReadShort();
                    data.FaceBookName = mRev.ReadFixedString(faceBookNameLength);
                    int faceBookIconLength = mRev.ReadShort();
                    data.FaceBookIcon = mRev.ReadFixedString(faceBookIconLength);

                    friendList.Add(data);
                }

            }
            catch (Exception ex)
            {
                // On any read error, Read returns false, and the list may hold only the records
                // read so far.
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            FriendSystem.Instance.UpdateFriendList(friendList);
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyFriendListUpdated, null);
            friendList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
