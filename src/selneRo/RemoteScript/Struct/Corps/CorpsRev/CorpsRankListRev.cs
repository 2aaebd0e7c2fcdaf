/*
 * Decodes one page of the corps ranking from the server and forwards it, with its page numbers, to
 * the corps system. Read fills the page fields and a reused list. Invoke passes them on
 * unconditionally, since this reply carries no result code.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class CorpsRankListRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int totalPageNum;
        int currentPageNum;
        List<CorpsInfo> corpsList = new List<CorpsInfo>();
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // Cleared first so each page starts empty. An exception part way through leaves
                // only the entries read so far.
                corpsList.Clear();
                this.totalPageNum = mRev.ReadInt();
                this.currentPageNum = mRev.ReadInt();
                // The count is a single byte, so a page holds at most 255 corps.
                byte corpsSize = mRev.ReadByte();
                for (int i = 0; i < corpsSize; i++)
                {
                    // The field order matches the corps record in the base info reply, minus its
                    // two trailing league fields.
                    CorpsInfo info = new CorpsInfo();
                    info.corpsID = mRev.ReadInt();
                    info.iconID = mRev.ReadInt();
                    info.name = mRev.ReadBString();
                    info.description = mRev.ReadBString();
                    info.type = (CorpsDefine.CorpsType)mRev.ReadByte();
                    info.minHonor = mRev.ReadInt();
                    info.level = mRev.ReadByte();
                    info.teamScore = mRev.ReadInt();
                    info.memberNum = mRev.ReadByte();
                    info.maxMemberNum = mRev.ReadByte();
                    info.cocaptainNum = mRev.ReadByte();
                    info.maxCocaptainNum = mRev.ReadByte();
                    info.serverID = mRev.ReadShort();
                    info.rank = mRev.ReadInt();
                    info.BJName = mRev.ReadBString();
                    corpsList.Add(info);
                }
            }
            catch (Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        public void Invoke()
        {
            // The current page is passed before the total, the reverse of the order in which they
            // are read.
            CorpsSystem.GetInstance().OnSeverNotifyCorpsRankList(currentPageNum, totalPageNum, corpsList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
