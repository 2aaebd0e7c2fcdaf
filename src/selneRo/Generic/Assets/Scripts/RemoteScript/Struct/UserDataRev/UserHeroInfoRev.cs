/*
 * Parses the server's hero list for the signed-in player and, on Invoke, hands it to the user
 * data, ownership and store-level managers before sending the rest of the follow-up requests. Read
 * builds three lists in step: every hero, a store level at the same index, and the heroes still
 * owned at read time. Trial-time notices go out during Read itself. Invoke needs a completed Read
 * first, since it indexes the two parallel lists and then sets them to null. In the login or
 * create-player state it also moves to the hall, or raises a tutorial-load event instead.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameStates;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Store.StoreHeroLevelMgr;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.Others.WeekFree;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.GameLogic.Others.RecruitTaskSystem;
using selneRo.GameLogic.Others.LeagueSystem;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class UserHeroInfoRev : selneRo.Project.Assets.Scripts.RemoteScript.AutoIReceriver<UserHeroInfoRev>
    {
        /// <summary>
        /// Every hero from the last Read; a new list is allocated on each Read and set to null at
        /// the end of Invoke.
        /// </summary>
        List<CharHeroData> mHeroList;
        /// <summary>
        /// Store level per hero, index-aligned with mHeroList because each record adds exactly one
        /// entry to both.
        /// </summary>
        List<int> mHeroStoreLevel;
        /// <summary>
        /// Heroes whose trial time is 0 or still in the future at read time; this list is cleared,
        /// not reallocated, at the start of each Read.
        /// </summary>
        List<CharHeroData> mOwnHeroList = new List<CharHeroData>();

        public UserHeroInfoRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            mHeroList = new List<CharHeroData>();
            mHeroStoreLevel = new List<int>();
            mOwnHeroList.Clear();
            try
            {
                // The record count is an int; with 0 or a negative count the loop does not run and
                // all three lists stay empty.
                int count = mRev.ReadInt();
                for (int i = 0; i < count; ++i)
                {

                    // Fields must be read in exactly this wire order: item id, hero id, store
                    // level, use time, a short talent count followed by that many int talents, a
                    // short, the trial time, a short use type, another int end time and a short.
                    int itemId = mRev.ReadInt();
                    int heroId = mRev.ReadInt();
                    int storeLevel = mRev.ReadInt();
                    mHeroStoreLevel.Add(storeLevel);
                    int hero_usetime = mRev.ReadInt();
                    List<int> activeTalentList = new List<int>();
                    int talentCount = mRev.ReadShort();
                    for (int j = 0; j < talentCount; ++j)
                    {
                        int talent = mRev.ReadInt();
                        activeTalentList.Add(talent);
                    }
                    int FiveStarsPVPTime = mRev.ReadShort();
                    /////限时商品相关
                    int trryouttime = mRev.ReadInt();

                    // The trial time reaches the time-limit and week-free managers here in Read,
                    // before Invoke runs, so earlier records have already been reported if a later
                    // record fails to parse.
                    TSingleton<selneRo.GameLogic.Store.TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType.Hero, heroId, trryouttime);
                    selneRo.Project.Assets.Scripts.DataManager.Char.HeroUseType specialHeroType = (selneRo.Project.Assets.Scripts.DataManager.Char.HeroUseType)mRev.ReadShort();
                    TSingleton<WeekFreeHeroManager>.GetInstance().SetFreeEndTime(trryouttime, specialHeroType);

                    CharHeroData heroData = new CharHeroData(heroId,itemId);
                    heroData.hero_useTimes = hero_usetime;
                    heroData.FiveStarsPVPTime = FiveStarsPVPTime;
                    heroData.ActivedTalentList = activeTalentList;
                    heroData.heroUseType = specialHeroType;
                    heroData.tryoutEndTime = mRev.ReadInt();
                    heroData.lastUseTimes = mRev.ReadShort();
                    mHeroList.Add(heroData);

                    // A trial time of 0 means no limit; otherwise the hero counts as owned only
                    // while its end time is after the current server time. For example, an end
                    // time already past puts the hero in mHeroList but not in mOwnHeroList.
                    if (trryouttime == 0 || ServerTime.GetServerTimeFromSeconds(trryouttime).CompareTo(ServerTime.CurServerTime) > 0)
                    {
                        mOwnHeroList.Add(heroData);
                    }
                }
            }
            //异常处理
            catch (Exception ex)
            {
                // On any read failure the error is reported and false returned, and the lists keep
                // the records added before the failure.
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().OnServerNotifyInitHero(mHeroList);
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnServerNotifyInitOwnedHero(mOwnHeroList);
            // Relies on mHeroStoreLevel[i] belonging to mHeroList[i], since both were filled in
            // the same loop iteration.
            for (int i = 0; i < mHeroList.Count; ++i)
            {
                TSingleton<StoreHeroLevelInfoManager>.GetInstance().OnServerNotifyHeroLevelUp(mHeroList[i].hero_id, mHeroStoreLevel[i]);
            }
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, "获取到英雄信息");
            // Only during login or player creation does this reply change the game state; in any
            // other state the hero data is applied and the state stays as it is.
            if (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_Login || TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_CreatPlayer)
            {
                if (!xGameUtility.FS.IS_TEACHLOAD)
                {
                    TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_Hall);
                }
                else
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTeachLoadGetUserInfo, null); 
                }
            }

            // Set before the follow-up requests; UserDataCharInfoRev.Invoke checks this flag to
            // choose which requests it sends on a result-0 reply.
            TSingleton<UserData>.GetInstance().UserLoginState = true;
            TSingleton<PackageSystem>.GetInstance().chargeMgr.RequestPackageState();
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_REQUEST_SHAPE_FRAME, null);
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.WEAPON_UP_LV_CONFIGURATION, null);
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_REQUEST_WEAPON, null);
            TSingleton<GemSystem>.GetInstance().itemMgr.RequestOwnGem();
            TSingleton<GemSystem>.GetInstance().pageMgr.RequestGemPageList();
            TSingleton<MailSystem>.GetInstance().RequestUpdateMailList(MailType.Default);
            TSingleton<CorpsSystem>.GetInstance().RequestJoinCorpsApplyList();
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_STORE_CONFIG, null);
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_CHARGE_CONFIG_DATA, null);
            TSingleton<InscriptionSystem>.GetInstance().polishMgr.RequestPolishPriceConfig();
            TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.RequestEverydayTaskAwardConfig();
            TSingleton<selneRo.GameLogic.ConfigFile.ServerConfigFileManager>.GetInstance().everydayTaskConfigMgr.RequestTaskConfig();
            TSingleton<RecruitTaskSystem>.GetInstance().recruitTaskMgr.RequestUpdateTaskConfig();
            TSingleton<LeagueSystem>.GetInstance().userDate.RequestTicketList();
            // Dropping both lists means Invoke cannot run again without a new Read, while
            // mOwnHeroList is kept until the next Read clears it.
            mHeroList = null;
            mHeroStoreLevel = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
