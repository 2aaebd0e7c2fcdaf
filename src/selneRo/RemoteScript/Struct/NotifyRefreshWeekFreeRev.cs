/*
 * Handles a server notice that a refresh period has passed. Read takes two flag bytes, one for the
 * week refresh and one for the month refresh. Invoke then refreshes several systems in a fixed
 * order: user tags, chips, the week-free hero list, sign-in reward state, and the weekly award and
 * score when the week flag is set. It then updates daily and recruit task state, and finally
 * raises a day-fresh UI event.
 */
using System;
using selneRo.DataManager.Others;
using selneRo.GameLogic.GameHallLogic.Chip;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.GameLogic.Others.RecruitTaskSystem;
using selneRo.GameLogic.Others.WeekFree;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class NotifyRefreshWeekFreeRev : AutoIReceriver<NotifyRefreshWeekFreeRev>, IReceriver
    {
        private bool isWeekRefresh;
        private bool isMonthRefresh;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Only the value 1 counts as true; any other value, such as 2, counts as false.
                isWeekRefresh = mRev.ReadByte() == 1;
                isMonthRefresh = mRev.ReadByte() == 1;
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<UserTagSystem>.GetInstance().RequestUserTagList();
            TSingleton<ChipSystem>.GetInstance().ReInit();
            TSingleton<WeekFreeHeroManager>.GetInstance().OnServerNotifyNeedUpdateWeekFreeHero();
            // During battle the manager only gets the update notice above; the new week-free
            // request is sent only outside the battle state.
            if (TSingleton<Project.Assets.Scripts.GameStates.GameStateMgr>.GetInstance().CurrentState !=
                Project.Assets.Scripts.GameStates.GameState.GameState_Battle)
                TSingleton<WeekFreeHeroManager>.GetInstance().RequestWeekFreeHero();
            // The filter accepts every entry, so this is the full TotalLoginRewards list, and its
            // Count is the number of reward days.
            var totalLoginDataList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<AccumulateAwardData>(XmlFileName.TotalLoginRewards,
                                                                                                                    (data) =>
                                                                                                                    {
                                                                                                                        return true;
                                                                                                                    });
            // For example, with 7 reward entries and 7 days already claimed, the month-is-got
            // notice is sent with false. With 3 days claimed, the accumulate-award-can-get notice
            // is sent with true instead.
            if (TSingleton<PackageSystem>.GetInstance().signMgr.CurGotDays.Value >=
                totalLoginDataList.Count)
            {
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyTodayMonthIsGet(false);
            }
            else
            {
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardCanGet(true);
            }

            if (isWeekRefresh)
            {
                // Only the week flag resets these two values, setting both the award flag and the
                // weekly task score to 0.
                TSingleton<UserData>.GetInstance().WeekAwardFlag = 0;
                TSingleton<UserData>.GetInstance().charWeekTaskScore = 0;
            }

            // Task data is reinitialized before the state request, so the request starts from
            // fresh data.
            TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.InitData();
            TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.RequestUpdateTaskState();

            TSingleton<RecruitTaskSystem>.GetInstance().recruitTaskMgr.RequestUpdateTaskState();

            // Raised last, with no payload, after all the state above has been reset.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyDayFresh, null);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
