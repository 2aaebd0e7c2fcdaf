/*
 * Parses the player's character record sent by the server and applies it to many client systems on
 * Invoke. Read first takes a result code: 5 returns at once with no other field read, 0 reads the
 * full fixed-order record, and any other value reads nothing more. Some charge data is applied
 * during Read itself, while the rest waits in the fields for Invoke. Invoke applies most fields
 * only for result 0, but the login-process, tutorial and UI steps at its end run for every result,
 * using whatever mTeachStep and mIsJumpTeach hold.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;

/// 同步玩家信息
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    ///服务器  返回　玩家信息   2013-1-18   5
    public class UserDataCharInfoRev : AutoIReceriver<UserDataCharInfoRev>
    {
        /// <summary>
        /// Step value meaning the tutorial is finished. Invoke raises the current step to it when
        /// the skip flag is 1 and compares the received step against it.
        /// </summary>
        public const int MAX_TEACH_STEP = 1000;
        /// <summary>
        /// Result code of the reply. Invoke applies most fields only for 0 and passes result 5 as
        /// true for the CreateMaster login step.
        /// </summary>
        internal int mresult;
        internal int mcharId;
        internal int mserverId;
        internal String mcharName;
        internal int mWinDoubleCardCount;
        internal int mcharHead;
        internal int mHeadFrameID;
        internal int mcharGold;
        internal int mcharCredit;	//钻石
        internal int mGodMoney;	// 游戏币
        internal int mLadderHonor;
        internal int mLadderTotalNum;
        internal int mLadderWinNum;
        internal int mCreateTime;
        internal int mcountry;
        internal int mChangeCountryTimes;
        internal int mcharCreditValue;	//玩家绑定的 钻石数

        /// <summary>
        /// Three king-skin state bytes that Invoke passes under ids 301, 410 and 425 respectively.
        /// </summary>
        internal Byte m301KingSkinState;
        internal Byte m410KingSkinState;
        internal Byte m425KingSkinState;
        internal Byte mModeState;	//玩家的游戏模式 （内购 或者公共）

        internal int mCharMoneyAS;
        internal int mLuckyStone;
        internal int mcharBattleScore;
        /// <summary>
        /// Defaults to 8 when no field was read, so a result-5 reply keeps this value. Invoke only
        /// applies it when the result is 0.
        /// </summary>
        internal int mServerTimeZone = 8;
        internal Byte mLanguageType;
        internal int mTotalChargeMoney;
        internal Byte mIsFristLogin;
        internal int mHonorValue;
        internal int mBattleTime;
        internal int mTeachStep;
        internal Byte mIsJumpTeach;
        internal int mJoinCorpsID;
        internal int mApplyCorpsID;
        internal int mCanJoinCoprsTime;
        internal Byte mFunctionFlag;
        internal Byte mFunctionFlag2;//服务器下发的第二个功能相关标志位
        internal bool mIsLadderPromotion;
        internal byte mLadderPromotionTotalNum;
        internal byte mLadderPromotionWinNum;
        internal byte mLadderPromotionResult;
        internal int mAreaID;
        internal int mExpendFriendTime;
        internal int mLadder5v5Honor;
        internal int mLadder5v5TotalTimes;
        internal int mLadder5v5WinTimes;
        internal bool mIs5v5LadderPromotion;
        internal Byte m5v5LadderPromotionTotalNum;
        internal Byte m5v5LadderPromotionWinNum;
        internal Byte m5v5LadderPromotionResult;
        internal byte mOneYearAward;
        /// <summary>
        /// Stored in ServerTime.offsetTimeZone together with mServerTimeZone on a result-0 Invoke.
        /// </summary>
        internal int mConfigTimeZone;
        /// <summary>
        /// Feeds both UserData.RelierSign and the Power month card in Invoke.
        /// </summary>
        int powerEndTime;
        int combatAwardEndTime;
        int mPolishCount;
        int mManyPolishCount;//连续抛光的消除数
        internal int mHeroChip; //武魂碎片
        internal int mSkinChip;//皮肤碎片
        internal int mWeaponChip;//武器碎片
        internal int mTalentChip;//天赋碎片
        internal int mTaskScore;//每日任务积分
        internal int mWeekTaskScore;//每周任务积分
        /// <summary>
        /// Passed to the league match manager's captain sign-up warning in Invoke.
        /// </summary>
        int mSignUpTime;
        internal int mEmployerTime;//雇主任务剩余时间
        internal int mCommission;//头寸
        internal byte mWeekAwardFlag;//双人模式周挑战奖励相关
        internal byte mPrepareBattleIsOpen; //备战开启
        internal int mGemStoneCount;
        internal int mBuyCloudStoreTimes;//每周可购买云仓库次数 
        internal byte mIsPlay5v5Match;//是否经历过一局五人模式的匹配
        internal byte mVideoHallOff;//观战开启

        /// 读取服务器信息
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                {
                    mresult = mRev.ReadInt();

                    // Result 5 returns before anything else is read, and no field is reset, so
                    // every field keeps its previous value (the declared defaults on a fresh
                    // instance).
                    if (mresult == 5)
                    {
                        return true;
                    }

                    // Every field below must be read in exactly this order and width (int, short
                    // or byte) to stay aligned with the reply; a result other than 0 or 5 skips
                    // them all and still returns true.
                    if (mresult == 0)
                    {
                        this.mcharId = mRev.ReadInt();
                        mserverId = mRev.ReadShort();
                        this.mcharName = mRev.ReadFixedString(64);
                        this.mWinDoubleCardCount = mRev.ReadInt();
                        this.mcharHead = mRev.ReadInt();
                        this.mcharGold = mRev.ReadInt();
                        this.mcharCredit = mRev.ReadInt();
                        this.mGodMoney = mRev.ReadInt();
                        // Any byte other than 1 is treated as false.
                        mIsLadderPromotion = mRev.ReadByte() == 1 ? true : false;
                        mLadderPromotionTotalNum = mRev.ReadByte();
                        mLadderPromotionWinNum = mRev.ReadByte();
                        mLadderPromotionResult = mRev.ReadByte();
                        this.mLadderHonor = mRev.ReadInt();
                        this.mLadderTotalNum = mRev.ReadInt();
                        this.mLadderWinNum = mRev.ReadInt();
                        this.mCreateTime = mRev.ReadInt();
                        this.mcountry = mRev.ReadInt();
                        this.mcharCreditValue = mRev.ReadInt();
                        this.m301KingSkinState = mRev.ReadByte();
                        m410KingSkinState = mRev.ReadByte();
                        m425KingSkinState = mRev.ReadByte();
                        this.mModeState = mRev.ReadByte();
                        this.mCharMoneyAS = mRev.ReadInt();
                        this.mLuckyStone = mRev.ReadInt();
                        this.mPrepareBattleIsOpen = mRev.ReadByte();
                        this.mChangeCountryTimes = mRev.ReadByte();
                        mAreaID = mRev.ReadShort();
                        mTotalChargeMoney = mRev.ReadInt();
                        // The total charge amount and the buy counts below go to ChargeSystem
                        // during Read, before Invoke, and only for result 0.
                        TSingleton<selneRo.GameLogic.Others.ChargeSystem.ChargeSystem>.GetInstance().OnServerNotifyInitChargeMoney(mTotalChargeMoney);
                        mHonorValue = mRev.ReadInt();
                        //是否是首次登陆该账号
                        mIsFristLogin = mRev.ReadByte();
                        mHeadFrameID = mRev.ReadInt();
                        // A short count of item id and buy count int pairs; with a count of 0 no
                        // buy count is sent to ChargeSystem.
                        int _count = mRev.ReadShort();
                        for (int _i = 0; _i < _count; ++_i)
                        {
                            int _itemID = mRev.ReadInt();
                            int _buyCount = mRev.ReadInt();
                            TSingleton<selneRo.GameLogic.Others.ChargeSystem.ChargeSystem>.GetInstance().OnServerNotifyUpdateBuyCount(_itemID, _buyCount);
                        }

                        powerEndTime = mRev.ReadInt(); //体力月卡
                        combatAwardEndTime = mRev.ReadInt(); //战斗奖励
                        this.mBattleTime = mRev.ReadInt();
                        // The teach step arrives as a short and is widened to int.
                        mTeachStep = mRev.ReadShort();
                        mIsJumpTeach = mRev.ReadByte();
                        mJoinCorpsID = mRev.ReadInt();
                        mApplyCorpsID = mRev.ReadInt();
                        mCanJoinCoprsTime = mRev.ReadInt();
                        mFunctionFlag = mRev.ReadByte();
                        mExpendFriendTime = mRev.ReadInt();
                        mLadder5v5Honor = mRev.ReadInt();
                        mLadder5v5TotalTimes = mRev.ReadInt();
                        mLadder5v5WinTimes = mRev.ReadInt();
                        mIs5v5LadderPromotion = mRev.ReadByte() == 1 ? true : false;
                        m5v5LadderPromotionTotalNum = mRev.ReadByte();
                        m5v5LadderPromotionWinNum = mRev.ReadByte();
                        m5v5LadderPromotionResult = mRev.ReadByte();
                        mOneYearAward = mRev.ReadByte();
                        mServerTimeZone = mRev.ReadInt();
                        mConfigTimeZone = mRev.ReadInt();
                        //由于加入了新功能，为了兼容老协议用此方式进行回读
                        mFunctionFlag2 = 0;
                        // mFunctionFlag2 is zeroed first, so a reply for which CheckEnded(1) is
                        // false leaves it at 0; the fields after it are read either way.
                        if (mRev.CheckEnded(1) == true)
                        {
                            mFunctionFlag2 = mRev.ReadByte();
                        }
                        mPolishCount = mRev.ReadShort();
                        mManyPolishCount = mRev.ReadShort();
                        mHeroChip = mRev.ReadInt();
                        mSkinChip = mRev.ReadInt();
                        mWeaponChip = mRev.ReadInt();
                        mTalentChip = mRev.ReadInt();
                        mTaskScore = mRev.ReadInt();
                        mSignUpTime = mRev.ReadInt();
                        mCommission = mRev.ReadInt();
                        mEmployerTime = mRev.ReadInt();
                        mWeekTaskScore = mRev.ReadInt();
                        mWeekAwardFlag = mRev.ReadByte();
                        mGemStoneCount = mRev.ReadInt();
                        mBuyCloudStoreTimes = mRev.ReadInt();
                        mIsPlay5v5Match = mRev.ReadByte();
                        // Unlike mFunctionFlag2, mVideoHallOff is not reset before this check, so
                        // it keeps its previous value when CheckEnded(1) is false.
                        if (mRev.CheckEnded(1) == true)
                        {
                            mVideoHallOff = mRev.ReadByte();
                        }
                    }
                }
            }
            //异常处理
            catch (Exception e)
            {
                // Reports the failure and returns false. Fields read before the error keep their
                // new values, and charge notices already sent remain applied.
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {

            //初始化玩家信息
            if (this.mresult == 0)
            {
                // ServerTime's static zone values are the first thing set in the result-0 block,
                // before UserData receives this record.
                selneRo.GameLogic.GameStrategy.ServerTime.timeZone = mServerTimeZone;
                selneRo.GameLogic.GameStrategy.ServerTime.offsetTimeZone = mConfigTimeZone;
                TSingleton<UserData>.GetInstance().OnServerNotifyInitCharInfo(this);
                TSingleton<selneRo.GameLogic.Others.ShapeFrameSystem.ShapeFrameSystem>.GetInstance().InitFrameSetting(mHeadFrameID, 0, 0);
                TSingleton<selneRo.GameLogic.Others.UserTagSystem>.GetInstance().RequestUserTagList();
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, "获取到召唤师信息");
                TSingleton<selneRo.GameLogic.Others.CorpsSystem.CorpsSystem>.GetInstance().myCorpsID = this.mJoinCorpsID;
                TSingleton<selneRo.GameLogic.Others.CorpsSystem.CorpsSystem>.GetInstance().requestJoinCorpsID = this.mApplyCorpsID;
                TSingleton<selneRo.GameLogic.Others.CorpsSystem.CorpsSystem>.GetInstance().canJoinCorpsTime = this.mCanJoinCoprsTime;
                TSingleton<selneRo.GameLogic.Others.BattleModeManager>.GetInstance().isCurrentActivateLadderPromotion = this.mIsLadderPromotion;
                TSingleton<selneRo.GameLogic.Others.BattleModeManager>.GetInstance().SetLadderPromotionResult(mLadderPromotionTotalNum, mLadderPromotionWinNum, mLadderPromotionResult);
                TSingleton<selneRo.GameLogic.Others.BattleModeManager>.GetInstance().isCurrentActivate5v5LadderPromotion = this.mIs5v5LadderPromotion;
                TSingleton<selneRo.GameLogic.Others.BattleModeManager>.GetInstance().Set5v5LadderPromotionResult(m5v5LadderPromotionTotalNum, m5v5LadderPromotionWinNum, m5v5LadderPromotionResult);

                // UserHeroInfoRev.Invoke sets UserLoginState to true. Until then this sends
                // protocols 7 and 11; afterwards it sends 79, and only when NeedUpdateStore is
                // set.
                if (!TSingleton<UserData>.GetInstance().UserLoginState)
                {
                    //请求礼包信息
                    TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(7, null);
                    //请求试用信息
                    TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(11, null);

                }
                else if(TSingleton<UserData>.GetInstance().NeedUpdateStore)
                {
                    TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(79, null);
                }
                // King-skin states are keyed by the ids 1, 301, 410 and 425, each with the byte
                // read for it; id 1 takes mOneYearAward.
                TSingleton<selneRo.GameLogic.Others.PackageSystem.PackageSystem>.GetInstance().kingsMgr.OnServerNotifyInitKingSkinState(1, mOneYearAward);
                TSingleton<selneRo.GameLogic.Others.PackageSystem.PackageSystem>.GetInstance().kingsMgr.OnServerNotifyInitKingSkinState(301, m301KingSkinState);
                TSingleton<selneRo.GameLogic.Others.PackageSystem.PackageSystem>.GetInstance().kingsMgr.OnServerNotifyInitKingSkinState(410, m410KingSkinState);
                TSingleton<selneRo.GameLogic.Others.PackageSystem.PackageSystem>.GetInstance().kingsMgr.OnServerNotifyInitKingSkinState(425, m425KingSkinState);
                TSingleton<selneRo.GameLogic.Others.BattleModeManager>.GetInstance().UpdateModeState(mModeState);
                TSingleton<UserData>.GetInstance().FunctionFlag = mFunctionFlag;
                TSingleton<UserData>.GetInstance().FunctionFlag2 = mFunctionFlag2;
                TSingleton<UserData>.GetInstance().WeekAwardFlag = mWeekAwardFlag;
                TSingleton<UserData>.GetInstance().RelierSign = powerEndTime;

				// Masks the bit with value 16 from FunctionFlag2, read back after being stored
				// above, so the saved preference is either 0 or 16. For example, a flag of 0x13
				// gives 16 and 0x0F gives 0.
				int flag_Value = TSingleton<UserData>.GetInstance().FunctionFlag2 & 16;
				UnityEngine.PlayerPrefs.SetInt(GlobalDefine.OFFLINE_MODE_STATE, flag_Value);

                //每日发送好友信息的请求
                selneRo.Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem.Instance.expendFriendTime = mExpendFriendTime;

                // Both month-card end times come from Read; powerEndTime was also stored as
                // RelierSign above.
                TSingleton<selneRo.GameLogic.Others.MonthCardSystem.MonthCardSystem>.GetInstance().OnServerNotifyUpdateMonthCardTime(selneRo.GameLogic.Others.MonthCardSystem.MonthCardServiceType.Power, powerEndTime);
                TSingleton<selneRo.GameLogic.Others.MonthCardSystem.MonthCardSystem>.GetInstance().OnServerNotifyUpdateMonthCardTime(selneRo.GameLogic.Others.MonthCardSystem.MonthCardServiceType.CombatAward, combatAwardEndTime);
                TSingleton<selneRo.GameLogic.Others.InscriptionSystem.InscriptionSystem>.GetInstance().polishMgr.polishCount = mPolishCount;
                // Integer division by 9 truncates, so a received 20 becomes 2 and 8 becomes 0.
                TSingleton<selneRo.GameLogic.Others.InscriptionSystem.InscriptionSystem>.GetInstance().polishMgr.manyPolishCount = mManyPolishCount / 9;
                TSingleton<selneRo.GameLogic.Others.LeagueSystem.LeagueSystem>.GetInstance().matchMgr.OnServerNotifyWarnCaptainSignUpTime(0, mSignUpTime);
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(126, null);
            }
            // This step and the ones after it run for every result code. For result 5 they use the
            // teach fields left from before, because Read did not touch them.
            bool _isNew = mresult == 5;
            TSingleton<UserData>.GetInstance().LoginData.OnServerNotifyLoginProcessResult(selneRo.DataManager.LoginProcess.CreateMaster, _isNew);
            TSingleton<UserData>.GetInstance().FinishTeachStep = mTeachStep;
            TSingleton<selneRo.GameLogic.UILogic.GameHallLogic.NewComerSystem>.GetInstance().InitNewComerSetp(mTeachStep);
            // A skip flag of 1 forces the current step up to MAX_TEACH_STEP but never lowers a
            // step already at or above it.
            if (mIsJumpTeach == 1 && TSingleton<selneRo.GameLogic.UILogic.GameHallLogic.NewComerSystem>.GetInstance().CurStep < MAX_TEACH_STEP)
            {
                TSingleton<selneRo.GameLogic.UILogic.GameHallLogic.NewComerSystem>.GetInstance().CurStep = MAX_TEACH_STEP;
            }
            // The tutorial counts as unfinished only when it was not skipped and the received step
            // differs from 1000. For example, skip 0 with step 12 gives true, so
            // HasFinishedNewPlayerCourse becomes false; step 1000 or skip 1 gives false.
            bool _teachStepUnfinished = mIsJumpTeach == 0 && mTeachStep != MAX_TEACH_STEP;
            TSingleton<UserData>.GetInstance().LoginData.OnServerNotifyLoginProcessResult(selneRo.DataManager.LoginProcess.NewPlayerCourse, _teachStepUnfinished);
            TSingleton<UserData>.GetInstance().LoginData.HasFinishedNewPlayerCourse = !_teachStepUnfinished;
            //消息通知外面的ui
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyUserData, null);
            // Stamped last, after a result-0 reply has set ServerTime's zone values above.
            TSingleton<UserData>.GetInstance().currentLoginDateTime = selneRo.GameLogic.GameStrategy.ServerTime.CurServerTime;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
