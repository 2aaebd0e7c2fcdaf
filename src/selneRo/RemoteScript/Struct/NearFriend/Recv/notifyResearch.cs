/*
 * Receives a list of player entries with a one-byte count and adds each one to the NearFriendData
 * singleton as it is read. Each entry holds, in order: id, a short server id, icon id, level,
 * honor, name and head frame. The store is updated during Read, before Invoke. Invoke only raises
 * UILogicEvent_NotifyResearch with the count.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.NearFriend.Recv
{
    class NotifyResearch:AutoIReceriver<NotifyResearch>
    {
        private int _count = 0;
        /// <summary>
        /// 读取服务器返回的包
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _count = mRev.ReadByte();

                // A count of 0 skips the loop, and 0 is still reported through the event.
                if (_count > 0)
                {
                    for (int iIndex = 0; iIndex < _count; iIndex++)
                    {
                        NearFriendData.NearFriendInfo info = new NearFriendData.NearFriendInfo();

                        info.Id = mRev.ReadInt();

                        // The server id is a short, so the entry layout is not all ints. Reading
                        // it as an int would shift every later field.
                        info.serverId = mRev.ReadShort();

                        info.IconId = mRev.ReadInt();

                        info.Level = mRev.ReadInt();

                        info.Honor = mRev.ReadInt();

                        info.name = mRev.ReadBString();

                        info.HeadFrame = mRev.ReadInt();

                        // Entries are added one at a time. An exception partway through leaves the
                        // already-read entries in NearFriendData while Read returns false.
                        TSingleton<NearFriendData>.GetInstance().AddNearFriendInfo(info);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 协议包内数据调用并做相应处理
        /// </summary>
        public void Invoke()
        {
            // The event passes the count read from this packet, not the size of the NearFriendData
            // list, which this class never clears.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyResearch, _count);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
