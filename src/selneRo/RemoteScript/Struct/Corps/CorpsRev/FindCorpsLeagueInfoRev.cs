/*
 * Decodes a corps' league check state and match schedule and applies them to a match the league
 * system already knows. Read looks the match up by id and, when it is found, builds the schedule
 * and stores it on that match immediately, so the update happens during Read rather than Invoke.
 * Invoke only raises a UI event with the match id, and does nothing when no match was found.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.LeagueSystem;
using selneRo.GameLogic.Helper;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class FindCorpsLeagueInfoRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        LeagueMatchInfo matchInfo = null;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int matchID = mRev.ReadInt();
                // When the id is unknown, matchInfo stays null and the rest of the payload is left
                // unread.
                matchInfo = LeagueSystem.GetInstance().matchMgr.GetMatchInfoByMatchID(matchID);
                if (matchInfo != null)
                {
                    matchInfo.curCorpsCheck = mRev.ReadByte();
                    byte groupse = mRev.ReadByte();
                    List<LeagueMatchScheduleInfo> listMatchSchedule = new List<LeagueMatchScheduleInfo>();
                    for (int j = 0; j < groupse; ++j)
                    {
                        LeagueMatchScheduleInfo info = new LeagueMatchScheduleInfo();
                        // Times arrive as integer seconds and are converted by
                        // TimeHelper.GetTimeFromSeconds.
                        info.date = TimeHelper.GetTimeFromSeconds(mRev.ReadInt());
                        info.title = mRev.ReadBString();
                        // Each process record on the wire expands into two process entries, one
                        // for matching and one for fighting.
                        byte process = mRev.ReadByte();
                        int processId = 0;
                        for (int k = 0; k < process; ++k)
                        {
                            // The match result byte is read only to advance the stream and is not
                            // stored.
                            byte matchResult = mRev.ReadByte();
                            int matchingStartTime = mRev.ReadInt();
                            int matchingEndTime = mRev.ReadInt();
                            int battleStartTime = mRev.ReadInt();
                            int battleEndTime = mRev.ReadInt();
                            // Only a byte equal to 1 counts as ended. The flag is shared by the
                            // matching and fighting phases of the same record.
                            bool isEnd = mRev.ReadByte() == 1;
                            // processId restarts for each schedule entry and advances twice per
                            // record: record 0 gives ids 1 (matching) and 2 (fighting), and record
                            // 1 gives ids 3 and 4.
                            processId++;
                            info.SetProcessInfo(processId,
                                                                TimeHelper.GetTimeFromSeconds(matchingStartTime),
                                                                TimeHelper.GetTimeFromSeconds(matchingEndTime),
                                                                MatchProcessType.Matching,
                                                                isEnd);      // set matching info
                            processId++;
                            info.SetProcessInfo(processId,
                                                                TimeHelper.GetTimeFromSeconds(battleStartTime),
                                                                TimeHelper.GetTimeFromSeconds(battleEndTime),
                                                                MatchProcessType.Fighting,
                                                                isEnd);
                        }
                        listMatchSchedule.Add(info);
                    }
                    // Replaces the schedule on the shared match object in one call, after all
                    // groups are decoded. An exception before this point leaves the previous
                    // schedule in place.
                    matchInfo.UpdateScheduleInfo(listMatchSchedule);
                }
            }
            catch (System.Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (matchInfo != null)
            {
                GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyLeagueCheckResult, matchInfo.matchID);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
