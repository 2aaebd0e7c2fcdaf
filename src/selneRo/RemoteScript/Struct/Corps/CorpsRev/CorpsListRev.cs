/*
 * Parses one page of the corps list: total pages, requested page, a count byte, and that many
 * corps records. The records are then passed to CorpsSystem.OnSeverNotifyCorpsList. Each record is
 * a fixed sequence of ints, strings, bytes and a short, so the fields must be read in exactly this
 * order to stay aligned with the stream. The page numbers are stored but Invoke does not forward
 * them.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    internal class CorpsListRev : IReceriver
    {
        private Int32 totalPageNum = 0;
        private Int32 currentPageNum = 0;
        private List<CorpsInfo> corpsList = new List<CorpsInfo>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // 清空
                corpsList.Clear();

                // 总的页数
                totalPageNum = mRev.ReadInt();

                // 请求的页数
                currentPageNum = mRev.ReadInt();

                // 军团信息个数
                byte corpsNum = mRev.ReadByte();

                // A byte count limits a page to 255 entries.
                for (int i = 0;i < (int)corpsNum; i++)
                {
                    CorpsInfo info = new CorpsInfo();

                    // 军团ID
                    info.corpsID = mRev.ReadInt();

                    //军团图标
                    info.iconID = mRev.ReadInt();

                    // 军团名称
                    info.name = mRev.ReadBString();

                    // 军团描述
                    info.description = mRev.ReadBString();

                    // 军团类型
                    info.type = (CorpsDefine.CorpsType)mRev.ReadByte();

                    // 军团门槛
                    info.minHonor = mRev.ReadInt();

                    // 军团等级
                    info.level = mRev.ReadByte();

                    // 团队积分
                    info.teamScore = mRev.ReadInt();

                    // 参加军团战人数
                    info.memberNum = mRev.ReadByte();

                    // 军团人数
                    info.maxMemberNum = mRev.ReadByte();

                    // 副军团长人数
                    info.cocaptainNum = mRev.ReadByte();

                    // 副军团长人数上限
                    info.maxCocaptainNum = mRev.ReadByte();

                    // 服务器ID
                    info.serverID = mRev.ReadShort();

                    // 军团推荐值
                    info.commendRank = mRev.ReadInt();

                    corpsList.Add(info);
                }
            }
            catch (Exception e)
            {
                // A failed read leaves the entries parsed so far in corpsList.
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            CorpsSystem tCorpsSystem = xGameUtility.TSingleton<CorpsSystem>.GetInstance();
            tCorpsSystem.OnSeverNotifyCorpsList( corpsList );
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
