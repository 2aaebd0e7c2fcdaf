using System;
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.LeagueSystem;
using selneRo.GameLogic.Others.CorpsSystem;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    #region 联盟async match相关
    internal class LeagueNotifyMatchOverRev : IReceriver
    {
        int reason;
        int matchId;

        public LeagueNotifyMatchOverRev()
        {
        }

        /// <summary>
        /// Each field is consumed in the order the message carries it. Both values are ints of the
        /// same width, so swapping the two ReadInt calls would silently exchange reason and matchId
        /// rather than fail. Any exception from the reader, such as reading past the end of the
        /// data, is reported through ConnectProtocoolHelper.ReadError and becomes a false return,
        /// and fields read before the failure keep their new values.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                reason = mRev.ReadInt();
                matchId = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Invoke only passes on what Read stored, so it is meaningful only after a Read that
        /// returned true. The reason code is forwarded as a raw int, and OnServerNotifyMatchOver
        /// decides what it means.
        /// </summary>
        public void Invoke()
        {
            TSingleton<LeagueSystem>.GetInstance().matchMgr.OnServerNotifyMatchOver(reason, matchId);
        }

        /// <summary>
        /// This always returns true, so the receiver never filters out its own messages. Every
        /// receiver below follows the same rule.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }
    }

    /// <summary>
    /// Layout: int matchId, short count, count entries of (int player id, short, byte), then one
    /// trailing byte that becomes mType.
    /// </summary>
    internal class LeagueNotifyMatchPlayerStateRev : IReceriver
    {
        int matchId;
        /// <summary>
        /// Only the int id from each entry is kept, in wire order. The array length equals the
        /// count read from the message.
        /// </summary>
        int[] matchPlayers;
        byte mType;

        public LeagueNotifyMatchPlayerStateRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                matchId = mRev.ReadInt();
                // The count comes from a signed short. A negative value makes the array allocation
                // throw, and the catch turns that into a false return. For example, a count of 3
                // gives a three-element array and three entry reads before mType.
                int count = mRev.ReadShort();
                matchPlayers = new int[count];
                for (int i = 0; i < count; i++)
                {
                    // The short and byte read after each id are never stored, but they must still
                    // be read to move past them. Without those reads, the next id and the trailing
                    // mType would start in the middle of an entry.
                    matchPlayers[i] = mRev.ReadInt();

                    //用不到
                    int serverID = mRev.ReadShort();
                    byte status = mRev.ReadByte();
                }
                // mType comes after the whole player list, so it can only be read once the loop
                // has consumed every entry.
                mType = mRev.ReadByte();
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
            TSingleton<LeagueSystem>.GetInstance().matchMgr.OnServerNotifyMatchPlayers(matchId, matchPlayers, mType);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    internal class LeagueRequestMatchResultRev : IReceriver
    {
        int result;
        int matchId;

        public LeagueRequestMatchResultRev()
        {
        }

        /// <summary>
        /// A result of 0 means success and is followed by matchId. With any other result, the
        /// message ends after the result int.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // matchId is present on the wire only when the result is 0, so it is read only in
                // that case.
                if (result == 0)
                {
                    matchId = mRev.ReadInt();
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
            // Sends result and matchId together, and leaves the success-or-failure decision to
            // OnServerNotifyRequestMatchResult.
            TSingleton<LeagueSystem>.GetInstance().matchMgr.OnServerNotifyRequestMatchResult(result, matchId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    #endregion

    
    internal class LeaveCorpsRev : IReceriver
    {
        int result;

        public LeaveCorpsRev()
        {
        }

        /// <summary>
        /// The message is a single int result, forwarded unchanged to CorpsSystem. Any
        /// interpretation of the code happens there.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyLeaveCorpsResult(result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class ModifyCorpsInfoRev : IReceriver
    {
        int result;

        public ModifyCorpsInfoRev()
        {
        }

        /// <summary>
        /// Same single-int shape as LeaveCorpsRev. Only the CorpsSystem callback differs.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyModifyCorpsInfoResult(result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class ModifyMemberStatusRev : IReceriver
    {
        int result;
        int charId;
        byte modifyType;
        byte newStatus;

        public ModifyMemberStatusRev()
        {
        }

        /// <summary>
        /// On success, three fields follow the result: charId, then a modify-type byte, then a
        /// new-status byte.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // The three detail fields exist only when the result is 0. On failure the message
                // ends after the result.
                if (result == 0)
                {
                    charId = mRev.ReadInt();
                    modifyType = mRev.ReadByte();
                    newStatus = mRev.ReadByte();
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// On success, the data goes to CorpsSystem. On failure, the code is turned into text
        /// through ErrorManager instead, and CorpsSystem is not told about the failure.
        /// </summary>
        public void Invoke()
        {
            if (result == 0)
            {
                // The two bytes are cast straight to their enum types with no range check. A byte
                // value the enum does not define is passed on as that number.
                TSingleton<CorpsSystem>.GetInstance().OnServerNotifyModifyMemberStatusResult(result, charId, (CorpsDefine.StatusModifyType)modifyType, (CorpsDefine.MemberStatus)newStatus);
            }
            else
            {
                ErrorData data = null;
                // GetData fills data through an out parameter. When no ErrorData exists for the
                // code, data stays null and no message is raised, so the failure shows nothing to
                // the user.
                TSingleton<ErrorManager>.GetInstance().GetData(result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyAddMemberRev : IReceriver
    {
        int corpsId;
        CorpsMemberInfo member;

        public NotifyAddMemberRev()
        {
        }

        /// <summary>
        /// Layout: corpsId, then one member record: charID, short serverID, icon, headFrameID,
        /// status byte, name string, honor, joinCorpsTime, state byte, country, then an unsigned
        /// short team flag that controls an optional ticket block.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                corpsId = mRev.ReadInt();

                // A fresh CorpsMemberInfo is built on each Read, so the object handed on in Invoke
                // is not overwritten by later reads.
                member = new CorpsMemberInfo();
                member.charID = mRev.ReadInt();
                member.serverID = mRev.ReadShort();
                member.icon = mRev.ReadInt();
                member.headFrameID = mRev.ReadInt();
                member.status = (CorpsDefine.MemberStatus)mRev.ReadByte();
                member.name = mRev.ReadBString();
                member.honor = mRev.ReadInt();
                member.joinCorpsTime = mRev.ReadInt();
                member.state = (CorpsDefine.MemberState)mRev.ReadByte();
                member.country = mRev.ReadInt();
                // Any nonzero flag means a ticket block follows: a short entry count, then that
                // many pairs of (int, byte). For example, a flag of 1 and a count of 2 append two
                // LeagueTicketInfo items. A flag of 0 skips the block and adds no tickets.
                int teamFlag = mRev.ReadUnShort();
                if (teamFlag > 0)
                {
                    int ticketEntryCount = mRev.ReadShort();
                    for (int i = 0; i < ticketEntryCount; i++)
                    {
                        // The int is passed to the LeagueTicketInfo constructor and the byte that
                        // follows becomes its ticketCount. The order is fixed: int first, then
                        // byte.
                        LeagueTicketInfo ticketInfo = new LeagueTicketInfo(mRev.ReadInt());
                        ticketInfo.ticketCount = mRev.ReadByte();
                        member.ticketList.Add(ticketInfo);
                    }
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyAddMember(corpsId, member);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyBJLeagueCorpsRev : IReceriver
    {
        /// <summary>
        /// The same list instance is cleared and refilled on every Read and handed to
        /// NotifyBJLeagueCorpsList. A consumer that keeps the reference will see it change if this
        /// receiver instance reads again.
        /// </summary>
        List<CorpsInfo> list = new List<CorpsInfo>();

        public NotifyBJLeagueCorpsRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Clearing first stops a reused receiver from appending to the previous message's
                // entries. If a read fails partway through, the list keeps the entries completed
                // before the failure.
                list.Clear();

                int count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    CorpsInfo cInfo = new CorpsInfo();
                    cInfo.corpsID = mRev.ReadInt();
                    cInfo.teamScore = mRev.ReadInt();
                    cInfo.minHonor = mRev.ReadInt();
                    cInfo.iconID = mRev.ReadInt();
                    cInfo.rank = mRev.ReadInt();
                    cInfo.serverID = mRev.ReadShort();
                    // In this message, member counts are single bytes.
                    // NotifyPublishedLeagueCorpsListRev reads the same fields as ints, so the
                    // corps parsers cannot be shared between message types.
                    cInfo.memberNum = mRev.ReadByte();
                    cInfo.maxMemberNum = mRev.ReadByte();
                    cInfo.type = (CorpsDefine.CorpsType)mRev.ReadByte();
                    cInfo.name = mRev.ReadBString();
                    cInfo.description = mRev.ReadBString();
                    cInfo.tag = mRev.ReadBString();
                    cInfo.BJName = mRev.ReadBString();
                    list.Add(cInfo);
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
            TSingleton<CorpsSystem>.GetInstance().NotifyBJLeagueCorpsList(list);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyCaptainSignUpRev : IReceriver
    {
        int mResult;
        int mNotifyTime;
        public NotifyCaptainSignUpRev()
        {
        }

        /// <summary>
        /// mNotifyTime follows the result only when the result equals
        /// LeagueMatchErrorCode.ERR_SUCCESS.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mResult = mRev.ReadInt();
                if (mResult == (int)LeagueDefine.LeagueMatchErrorCode.ERR_SUCCESS)
                {
                    mNotifyTime = mRev.ReadInt();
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
            if (mResult == (int)LeagueDefine.LeagueMatchErrorCode.ERR_SUCCESS)
            {
                // The time type is always TIMEOUT_ENTER here. Only the time value comes from the
                // message.
                TSingleton<LeagueSystem>.GetInstance().matchMgr.OnServerNotifyWarnCaptainSignUpTime((int)LeagueDefine.LeagueMatchTimeType.TIMEOUT_ENTER, mNotifyTime);
            }
            else
            {
                // The failure path passes the raw code to ShowErrorMessage, unlike the receivers
                // that look up ErrorManager themselves.
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(mResult);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyCorpsDisbandRev : IReceriver
    {
        int corpsId;

        public NotifyCorpsDisbandRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                corpsId = mRev.ReadInt();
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyCorpsDisband(corpsId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyCorpsInfoUpdateRev : IReceriver
    {
        CorpsInfo corps;

        public NotifyCorpsInfoUpdateRev()
        {
        }

        /// <summary>
        /// Unlike SearchCorpsRev, this record carries no name and no serverID. The icon comes
        /// directly after the id, and description comes before type. The order must match exactly,
        /// because the fields differ in width.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A new CorpsInfo is created on each Read. The object passed to
                // OnServerNotifyCorpsInfoUpdate therefore holds only the fields read here, and
                // every other field keeps its default.
                corps = new CorpsInfo();
                corps.corpsID = mRev.ReadInt();
                corps.iconID = mRev.ReadInt();
                corps.description = mRev.ReadBString();
                corps.type = (CorpsDefine.CorpsType)mRev.ReadByte();
                corps.minHonor = mRev.ReadInt();
                corps.level = mRev.ReadByte();
                corps.teamScore = mRev.ReadInt();
                corps.memberNum = mRev.ReadByte();
                corps.maxMemberNum = mRev.ReadByte();
                corps.cocaptainNum = mRev.ReadByte();
                corps.maxCocaptainNum = mRev.ReadByte();
                corps.rank = mRev.ReadInt();
                corps.BJName = mRev.ReadBString();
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyCorpsInfoUpdate(corps);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyInvitJoinRev : IReceriver
    {
        CorpsInviteInfo info;

        public NotifyInvitJoinRev()
        {
        }

        /// <summary>
        /// Layout: corpsID, corps name, inviter name, icon id, short server id.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                info = new CorpsInviteInfo();
                info.corpsID = mRev.ReadInt();
                info.corpsName = mRev.ReadBString();
                info.inviterName = mRev.ReadBString();
                info.corpsIconID = mRev.ReadInt();
                info.corpsServerID = mRev.ReadShort();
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
            // The invite is sent to the invite manager inside CorpsSystem rather than to
            // CorpsSystem directly.
            TSingleton<CorpsSystem>.GetInstance().inviteMgr.OnServerNotifyInviteJoin(info);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyJoinCorpsApplyRev : IReceriver
    {
        CorpsApplyMemberInfo apply;

        public NotifyJoinCorpsApplyRev()
        {
        }

        /// <summary>
        /// Applicant layout: charID, short serverID, name, icon, headFrameID, honor, applyTime,
        /// countryID. Unlike the member records in this file, it has no status, state or ticket
        /// block.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                apply = new CorpsApplyMemberInfo();
                apply.charID = mRev.ReadInt();
                apply.serverID = mRev.ReadShort();
                apply.name = mRev.ReadBString();
                apply.icon = mRev.ReadInt();
                apply.headFrameID = mRev.ReadInt();
                apply.honor = mRev.ReadInt();
                apply.applyTime = mRev.ReadInt();
                apply.countryID = mRev.ReadInt();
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyJoinApply(apply);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyLeagueLogoRev : IReceriver
    {
        public NotifyLeagueLogoRev()
        {
        }

        /// <summary>
        /// The logo URLs are applied during Read itself, by writing logoUrl onto match info objects
        /// owned by the league match manager. Layout: short count, then count pairs of (int
        /// matchId, string url).
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                int logoCount = mRev.ReadShort();
                for (int i = 0; i < logoCount; i++)
                {
                    int matchId = mRev.ReadInt();
                    string url = mRev.ReadBString();

                    // A matchId that the manager does not know is skipped, but its id and url have
                    // already been read, so the loop stays aligned. If a later entry throws, the
                    // URLs already written are not undone.
                    LeagueMatchInfo matchInfo = TSingleton<LeagueSystem>.GetInstance().matchMgr.GetMatchInfoByMatchID(matchId);
                    if (matchInfo != null)
                    {
                        matchInfo.logoUrl = url;
                    }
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
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyLeagueMatchingRev : IReceriver
    {
        int matchingState;
        int matchId;

        public NotifyLeagueMatchingRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                matchingState = mRev.ReadInt();
                matchId = mRev.ReadInt();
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
            // The matching state is passed on as a raw int, and OnServerBroadMatchingState decides
            // what it means.
            TSingleton<LeagueSystem>.GetInstance().matchMgr.OnServerBroadMatchingState(matchingState, matchId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyMemberInfoUpdateRev : IReceriver
    {
        int corpsId;
        List<CorpsMemberInfo> memberList = new List<CorpsMemberInfo>();

        public NotifyMemberInfoUpdateRev()
        {
        }

        /// <summary>
        /// The member count here is a single byte, so at most 255 records are possible. Each record
        /// has no serverID and no joinCorpsTime, and the name comes right after charID, so the
        /// record layout differs from the one in NotifyAddMemberRev.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The list is cleared before anything else is read, so a failed read leaves only
                // the members parsed so far. The same list instance is then passed to
                // OnServerNotifyMemberInfoUpdate.
                memberList.Clear();
                corpsId = mRev.ReadInt();

                int memberCount = mRev.ReadByte();
                for (int i = 0; i < memberCount; i++)
                {
                    CorpsMemberInfo cInfo = new CorpsMemberInfo();
                    cInfo.charID = mRev.ReadInt();
                    cInfo.name = mRev.ReadBString();
                    cInfo.icon = mRev.ReadInt();
                    cInfo.headFrameID = mRev.ReadInt();
                    cInfo.status = (CorpsDefine.MemberStatus)mRev.ReadByte();
                    cInfo.honor = mRev.ReadInt();
                    cInfo.state = (CorpsDefine.MemberState)mRev.ReadByte();
                    cInfo.country = mRev.ReadInt();
                    // This is the same optional ticket block as in NotifyAddMemberRev. It uses j
                    // so the inner loop does not collide with the member index i.
                    int teamFlag = mRev.ReadUnShort();
                    if (teamFlag > 0)
                    {
                        int ticketEntryCount = mRev.ReadShort();
                        for (int j = 0; j < ticketEntryCount; j++)
                        {
                            LeagueTicketInfo ticketInfo = new LeagueTicketInfo(mRev.ReadInt());
                            ticketInfo.ticketCount = mRev.ReadByte();
                            cInfo.ticketList.Add(ticketInfo);
                        }
                    }
                    memberList.Add(cInfo);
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyMemberInfoUpdate(corpsId, memberList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyPublishedLeagueCorpsListRev : IReceriver
    {
        int leagueId;
        List<CorpsInfo> corpsList = new List<CorpsInfo>();

        public NotifyPublishedLeagueCorpsListRev()
        {
        }

        /// <summary>
        /// Layout: leagueId, byte corps count, then per corps: corpsID, iconID, teamScore,
        /// memberNum, maxMemberNum, ticketCount, short serverID, type byte, minHonor, name.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                leagueId = mRev.ReadInt();
                corpsList.Clear();
                int corpsCount = mRev.ReadByte();
                for (int i = 0; i < corpsCount; i++)
                {
                    CorpsInfo corpsInfo = new CorpsInfo();
                    corpsInfo.corpsID = mRev.ReadInt();
                    corpsInfo.iconID = mRev.ReadInt();
                    corpsInfo.teamScore = mRev.ReadInt();
                    // Here memberNum and maxMemberNum are full ints. The other corps lists read
                    // them as bytes.
                    corpsInfo.memberNum = mRev.ReadInt();
                    corpsInfo.maxMemberNum = mRev.ReadInt();
                    // ticketCount is read in this corps record only.
                    corpsInfo.ticketCount = mRev.ReadInt();
                    corpsInfo.serverID = mRev.ReadShort();
                    corpsInfo.type = (CorpsDefine.CorpsType)mRev.ReadByte();
                    corpsInfo.minHonor = mRev.ReadInt();
                    corpsInfo.name = mRev.ReadBString();

                    corpsList.Add(corpsInfo);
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
            TSingleton<LeagueSystem>.GetInstance().matchMgr.OnServerNotifyPublishedLeagueCorpsList(leagueId, corpsList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyPublishLeagueCorpsRev : IReceriver
    {
        int result;
        int leagueId;
        int endTime;

        public NotifyPublishLeagueCorpsRev()
        {
        }

        /// <summary>
        /// leagueId and endTime are present only when the result is 0.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    leagueId = mRev.ReadInt();
                    endTime = mRev.ReadInt();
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
            // On success, both fields are written to the shared myCorpsInfo before
            // OnNotifyCorpsInfoChanged receives that same object. Notifying before the assignments
            // would push the old values to listeners. A fixed UI string message is shown
            // afterwards.
            if (result == 0)
            {
                TSingleton<CorpsSystem>.GetInstance().myCorpsInfo.publishLeageuID = leagueId;
                TSingleton<CorpsSystem>.GetInstance().myCorpsInfo.publisheLeagueEndTime = endTime;
                TSingleton<CorpsSystem>.GetInstance().OnNotifyCorpsInfoChanged(TSingleton<CorpsSystem>.GetInstance().myCorpsInfo);
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, UIStringHelper.GetUIStringInfo(353));
            }
            else
            {
                // The failure path passes the raw code to ShowErrorMessage, and myCorpsInfo stays
                // unchanged.
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class NotifyRemoveMemberRev : IReceriver
    {
        int corpsId;
        int charId;

        public NotifyRemoveMemberRev()
        {
        }

        /// <summary>
        /// Two ints, corpsId then charId. Both have the same width, so swapping them would not
        /// fail, only mislabel them.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                corpsId = mRev.ReadInt();
                charId = mRev.ReadInt();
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
            TSingleton<CorpsSystem>.GetInstance().OnServerNotifyRemoveMember(corpsId, charId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class RecommendCorpsRev : IReceriver
    {
        List<CorpsInfo> mList = new List<CorpsInfo>();

        public RecommendCorpsRev()
        {
        }

        /// <summary>
        /// Layout per corps: corpsID, teamScore, commendRank, iconID, short serverID, name, tag,
        /// memberNum byte, maxMemberNum byte, type byte, captain-online byte, BJName string. The
        /// count before the records is a short.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mList.Clear();

                int count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    CorpsInfo rInfo = new CorpsInfo();
                    rInfo.corpsID = mRev.ReadInt();
                    rInfo.teamScore = mRev.ReadInt();
                    rInfo.commendRank = mRev.ReadInt();
                    rInfo.iconID = mRev.ReadInt();
                    rInfo.serverID = mRev.ReadShort();
                    rInfo.name = mRev.ReadBString();
                    rInfo.tag = mRev.ReadBString();
                    rInfo.memberNum = mRev.ReadByte();
                    rInfo.maxMemberNum = mRev.ReadByte();
                    rInfo.type = (CorpsDefine.CorpsType)mRev.ReadByte();
                    // Only a byte of exactly 1 counts as online. A value of 0, or any other value,
                    // gives false.
                    rInfo.isCaptainOnline = mRev.ReadByte() == (byte)1;
                    rInfo.BJName = mRev.ReadBString();
                    mList.Add(rInfo);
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
            TSingleton<CorpsSystem>.GetInstance().OnNotifyRecommendCorps(mList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class SearchCorpsRev : IReceriver
    {
        int result;
        CorpsInfo corps;

        public SearchCorpsRev()
        {
        }

        /// <summary>
        /// The full corps record follows only when the result is 0. Unlike
        /// NotifyCorpsInfoUpdateRev, this record includes the name and serverID, and serverID comes
        /// after cocaptain counts.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    corps = new CorpsInfo();
                    corps.corpsID = mRev.ReadInt();
                    corps.iconID = mRev.ReadInt();
                    corps.name = mRev.ReadBString();
                    corps.description = mRev.ReadBString();
                    corps.type = (CorpsDefine.CorpsType)mRev.ReadByte();
                    corps.minHonor = mRev.ReadInt();
                    corps.level = mRev.ReadByte();
                    corps.teamScore = mRev.ReadInt();
                    corps.memberNum = mRev.ReadByte();
                    corps.maxMemberNum = mRev.ReadByte();
                    corps.cocaptainNum = mRev.ReadByte();
                    corps.maxCocaptainNum = mRev.ReadByte();
                    corps.serverID = mRev.ReadShort();
                    corps.rank = mRev.ReadInt();
                    corps.BJName = mRev.ReadBString();
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// On success, the freshly built corps goes to CorpsSystem. On failure, CorpsSystem is not
        /// called, and only an ErrorManager description is shown, when one exists.
        /// </summary>
        public void Invoke()
        {
            if (result == 0)
            {
                TSingleton<CorpsSystem>.GetInstance().OnServerNotifySearchCorpsResult(result, corps);
            }
            else
            {
                ErrorData data = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    internal class UploadIconRev : IReceriver
    {
        int result;
        int iconId;

        public UploadIconRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // The new icon id follows only when the result is 0.
                    iconId = mRev.ReadInt();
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
            if (result == 0)
            {
                // The new id is stored in CorpsSystem before the confirmation text is shown, so
                // anything reacting to the message already sees the updated icon.
                TSingleton<CorpsSystem>.GetInstance().myCorpsIconID = iconId;
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(UIStringHelper.GetUIStringInfo(856));
            }
            else
            {
                selneRo.Project.Assets.Scripts.DataManager.Error.ErrorData data = null;
               TSingleton<selneRo.Project.Assets.Scripts.DataManager.Error.ErrorManager>.GetInstance().GetData(result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
                else
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, "Error Code is " + result);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
