/*
 * Builds made-up league data and pushes it into the live singletons for manual testing. InitData
 * creates a match with one schedule covering three days, each with a sign-up stage and a fight
 * stage, and stores it in the league system's match manager. The NotifyMatchPlayers methods look
 * up match 50 and pass it a player array, so they do nothing unless match 50 is already stored,
 * for example by InitData(50). OnNotifyInviteMatch queues a fake invitation and raises the UI
 * event for invitations.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.DataManager.Others;
using xGameUtility;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    public class TestLeagueMatch
    {
        public TestLeagueMatch()
        { 
        }

        public void InitData(int matchId)
        {           
            LeagueMatchInfo info = new LeagueMatchInfo();
            info.matchID = matchId;
            info.name = "FPL";
            info.description = "FPL联赛描述";
            info.matchStartTime = new DateTime(2015, 6, 15, 20, 0, 0);    
            info.matchEndTime = new DateTime(2015, 6, 20, 0, 0, 0);
            info.curCorpsCheck = 2;
            List<LeagueMatchScheduleInfo> scheduleList = new List<LeagueMatchScheduleInfo>();
            // The loop runs once, so scheduleList ends up with a single schedule entry holding all
            // six stages.
            for (int i = 0; i < 1; i++)
            {
                LeagueMatchScheduleInfo scheduleInfo = new LeagueMatchScheduleInfo();
                scheduleInfo.date = new DateTime(2015, 6, 6,23,50, 0);
                scheduleInfo.title = "标题";

                // index is incremented before each stage is set, so the six stages are numbered 1
                // to 6 in call order: 1 and 2 for the first day, 3 and 4 for the second, 5 and 6
                // for the third.
                int index = 0;
                DateTime candidateFrom = new DateTime(2015, 6, 6, 19, 30, 0);
                DateTime candidateTo = new DateTime(2015, 6, 6, 20, 0, 0);
                DateTime matchFrom = new DateTime(2015, 6, 6, 20, 10, 0);
                DateTime matchTo = new DateTime(2015, 6, 6, 21, 10, 0);
                bool isCompleted = false;
                index++;
                //报名阶段
                scheduleInfo.SetProcessInfo(index, candidateFrom, candidateTo, MatchProcessType.Matching, isCompleted);
                //比赛阶段
                index++;
                scheduleInfo.SetProcessInfo(2, matchFrom, matchTo, MatchProcessType.Fighting, isCompleted);

                // The second day reuses the same variables. Here sign-up ends at the exact moment
                // the fight starts, while the first day leaves ten minutes between them.
                candidateFrom = new DateTime(2015, 6, 7, 17, 20, 0);
                candidateTo = new DateTime(2015, 6, 7, 20, 10, 0);
                matchFrom = new DateTime(2015, 6, 7, 20, 10, 0);
                matchTo = new DateTime(2015, 6, 7, 21, 10, 0);
                isCompleted = false;
                index++;
                //报名阶段
                scheduleInfo.SetProcessInfo(index, candidateFrom, candidateTo, MatchProcessType.Matching, isCompleted);
                //比赛阶段
                index++;
                scheduleInfo.SetProcessInfo(index, matchFrom, matchTo, MatchProcessType.Fighting, isCompleted);


                // The third day repeats the second day's times one day later.
                candidateFrom = new DateTime(2015, 6, 8, 17, 20, 0);
                candidateTo = new DateTime(2015, 6, 8, 20, 10, 0);
                matchFrom = new DateTime(2015, 6, 8, 20, 10, 0);
                matchTo = new DateTime(2015, 6, 8, 21, 10, 0);
                isCompleted = false;
                index++;
                //报名阶段
                scheduleInfo.SetProcessInfo(index, candidateFrom, candidateTo, MatchProcessType.Matching, isCompleted);
                //比赛阶段
                index++;
                scheduleInfo.SetProcessInfo(index, matchFrom, matchTo, MatchProcessType.Fighting, isCompleted);

                scheduleList.Add(scheduleInfo);
            }
            // The schedule is attached before the match info is handed to the manager, so the
            // stored match already carries its stages.
            info.UpdateScheduleInfo(scheduleList);
            TSingleton<LeagueSystem>.GetInstance().matchMgr.UpdateMatchInfoOfDic(info);

        }

        public void NotifyMatchPlayers1()
        {
            // The three NotifyMatchPlayers methods differ only in how many of the three array
            // slots hold a nonzero id: one, two or three.
            int[] result = { 32832, 0, 0 };
            LeagueMatchInfo info = TSingleton<LeagueSystem>.GetInstance().matchMgr.GetMatchInfoByMatchID(50);
            if (info != null)
            {
                info.UpdateMatchPlayers(result);
            }
        }

        public void NotifyMatchPlayers2()
        {
            int[] result = { 32832, 32834, 0 };
            LeagueMatchInfo info = TSingleton<LeagueSystem>.GetInstance().matchMgr.GetMatchInfoByMatchID(50);
            if (info != null)
            {
                info.UpdateMatchPlayers(result);
            }
        }

        public void NotifyMatchPlayers3()
        {
            int[] result = { 32832, 32834, 32835 };
            LeagueMatchInfo info = TSingleton<LeagueSystem>.GetInstance().matchMgr.GetMatchInfoByMatchID(50);
            if (info != null)
            {
                info.UpdateMatchPlayers(result);
            }
        }


        /// <summary>
        /// 模拟邀请我
        /// </summary>
        public void OnNotifyInviteMatch()
        {
            // The invitation uses the player's own corps id as the team, and match id 50, the same
            // id the NotifyMatchPlayers methods look up.
            MsgInviteDataMgr.MsgInviteData retData;
            retData = new MsgInviteDataMgr.MsgInviteData();

            retData._teamID = TSingleton<CorpsSystem.CorpsSystem>.GetInstance().myCorpsID;//联赛比赛队伍id
            retData._honor = 500;//军团荣耀
            retData._teamnerId = 32834;//玩家ID
            retData.teamerServerID = 150;//玩家服ID
            retData._teamnerName = "哈哈";//玩家名
            retData._teamnerIcon = 1;//玩家头像
            retData._combatType = 50;//联赛的赛事id
            retData._teamnerHeadFrame = 0;     //玩家头像框    
            // The entry is added to MsgInviteDataMgr before the UI event is raised, so handlers
            // that read the invite data when the event fires find it.
            TSingleton<MsgInviteDataMgr>.GetInstance().AddData(retData);
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyInviteGroupInfo);
        }
    }
}
