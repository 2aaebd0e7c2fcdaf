/*
 * Decodes the list of pending friend applications and passes it to the friend system as new apply
 * data. Read creates a fresh list, then reads a one-byte count and that many records. Invoke hands
 * the list over and clears the field.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev
{
    class UpdateApplyListRev : AutoIReceriver<UpdateApplyListRev>, IReceriver
    {
        private List<FriendData> applyList;

        public UpdateApplyListRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            applyList = new List<FriendData>();

            try
            {
                int applyCount = mRev.ReadByte();
                for (int i = 0; i < applyCount; i++)
                {
                    FriendData data = new FriendData();
                    data.CharID = mRev.ReadInt();
                    data.BelongServerID = mRev.ReadShort();
                    data.ladderValue = mRev.ReadInt();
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
                    applyList.Add(data);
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
            FriendSystem.Instance.AddNewApplyData(applyList);
            // Because the reference is dropped after the handoff, a second Invoke without a new
            // Read passes null.
            applyList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
