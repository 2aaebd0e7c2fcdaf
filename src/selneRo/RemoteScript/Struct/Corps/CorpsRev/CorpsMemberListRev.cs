/*
 * Decodes the server's reply carrying a corps member roster and hands it to the corps system. Read
 * takes a result code into fields of this instance, and only when that code is zero does it also
 * take the corps id and one record per member. Invoke then uses the same fields: on success it
 * forwards the roster, and otherwise it shows the error text looked up for the code. Read returns
 * false after reporting any exception, and ShouldInvoke always returns true.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.Others.LeagueSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class CorpsMemberListRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;
        int corpsId;
        List<CorpsMemberInfo> memberList = new List<CorpsMemberInfo>();
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // The list is reused between reads, so it is emptied before new members are
                    // added. On a failed result it keeps its old contents, but Invoke forwards the
                    // list only when result is zero.
                    memberList.Clear();
                    corpsId = mRev.ReadInt();
                    // The member count is a single byte, so one message carries at most 255
                    // members.
                    byte memberNum = mRev.ReadByte();
                    for (int i = 0; i < memberNum; i++)
                    {
                        CorpsMemberInfo info = new CorpsMemberInfo();
                        info.charID = mRev.ReadInt();
                        info.serverID = mRev.ReadShort();
                        info.icon = mRev.ReadInt();
                        info.headFrameID = mRev.ReadInt();
                        info.status = (CorpsDefine.MemberStatus)mRev.ReadByte();
                        info.name = mRev.ReadBString();
                        info.honor = mRev.ReadInt();
                        info.joinCorpsTime = mRev.ReadInt();
                        info.state = (CorpsDefine.MemberState)mRev.ReadByte();
						info.country = mRev.ReadInt();
						
						// The ticket value is only tested for being positive. When it is zero, no
						// league count or ticket entries follow for this member, and the next
						// bytes belong to the next member.
						int nTicket = mRev.ReadUnShort();
                        if (nTicket > 0)
                        {
                            int nLeagueCount = mRev.ReadShort();
                            for (int nT = 0; nT < nLeagueCount; ++nT)
                            {
                                // Each ticket entry is a league id followed by a one-byte count.
                                // For example, a league count of 2 appends two LeagueTicketInfo
                                // objects to this member's ticket list.
                                int leagueID = mRev.ReadInt();
                                LeagueTicketInfo ticketInfo = new LeagueTicketInfo(leagueID);
                                ticketInfo.ticketCount = mRev.ReadByte();
                                info.ticketList.Add(ticketInfo);
                            }
                        }
                        memberList.Add(info);
                    }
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
            if (result == 0)
            {
                CorpsSystem.GetInstance().OnServerNotifyCorpsMemberList(corpsId, memberList);
            }
            else
            {
                Project.Assets.Scripts.DataManager.Error.ErrorData errData;
                Project.Assets.Scripts.DataManager.Error.ErrorManager.GetInstance().GetData(result, out errData);
                // A code with no ErrorData shows nothing.
                if (errData != null)
                {
                    GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
