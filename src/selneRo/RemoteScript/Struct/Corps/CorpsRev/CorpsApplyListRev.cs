/*
 * Parses the corps application list: a count byte, then that many applicant records read field by
 * field in a fixed order. The list is then handed to CorpsSystem.OnServerNotifyApplyList. Whether
 * each record carries a country id depends on the client version in ServerInfoManager, so the
 * stream layout must match that version.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    /// <summary>
    /// 申请列表
    /// </summary>
    internal class CorpsApplyListRev : IReceriver
    {
        private List<CorpsApplyMemberInfo> applyList = new List<CorpsApplyMemberInfo>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // 清空
                applyList.Clear();

                // 申请人数
                byte applyCount = mRev.ReadByte();

                // The count is a single byte, so at most 255 applicants arrive per message; a
                // count of zero gives an empty list.
                for (int i = 0; i < (int)applyCount; i++)
                {
                    CorpsApplyMemberInfo info = new CorpsApplyMemberInfo();

                    // 申请者角色ID
                    info.charID = mRev.ReadInt();

                    // 申请者角色服务器ID
                    info.serverID = mRev.ReadShort();

                    // 申请人名字
                    info.name = mRev.ReadBString();

                    // 申请人头像
                    info.icon = mRev.ReadInt();

                    // 申请人头像框
                    info.headFrameID = mRev.ReadInt();

                    // 申请人荣誉值
                    info.honor = mRev.ReadInt();

                    // 申请时间
                    info.applyTime = mRev.ReadInt();

                    // 是否已读
                    info.isRead = (mRev.ReadByte() == 0 ? false : true);

                    // From client version 1112 onward each record ends with an extra int. At 1111
                    // or below, the next record starts straight after the read flag.
                    if (xGameUtility.TSingleton<ServerInfoManager>.GetInstance().ClientVersion >= 1112)
                    {
                        // 申请者国家ID
                        info.countryID = mRev.ReadInt();
                    }

                    // 插入
                    applyList.Add(info);
                }
            }
            catch (Exception e)
            {
                // A failure partway through leaves the records parsed so far in applyList.
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            CorpsSystem tCorpsSystem = xGameUtility.TSingleton<CorpsSystem>.GetInstance();
            tCorpsSystem.OnServerNotifyApplyList( applyList );
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
