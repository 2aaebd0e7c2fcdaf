/*
 * Client-side state for a set of gift packages: request methods send activity protocol packets
 * through NetManager with no local checks, and the OnNotify handlers store the server's answers.
 * Per-award "can get" flags live in observable notifiers, and each of the daily, accumulate and
 * charge handlers recomputes the aggregate AllAwardCanGet after storing its flag. Charge claim
 * results and activation-code results update properties and then raise UI events. Before the
 * server reports anything, every flag starts true and the day count starts at 0.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.DataManager.Others;
using selneRo.GameLogic.UILogic;
using System;
using System.Collections.Generic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.GameLogic.Others
{
    //巡游大礼包
    public class PackageAwardSystem : TSingleton<PackageAwardSystem>, System.IDisposable
    {
        /// <summary>
        /// Public backing field for DailyAwardOpen, so outside code can write it directly despite
        /// the property's private setter.
        /// </summary>
        public bool mDailyAwardOpen = true;

        private TSimpleNotifier<bool> mAllAwardCanGet = new TSimpleNotifier<bool>(true);
        private TSimpleNotifier<bool> mDailyAwardCanGet = new TSimpleNotifier<bool>(true);
        private TSimpleNotifier<bool> mAccumulateAwardCanGet = new TSimpleNotifier<bool>(true);
        //充值奖励可领取状态
        private TSimpleNotifier<bool> mChargeAwardCanGet = new TSimpleNotifier<bool>(true);

        private TSimpleNotifier<int> mCurGotDays = new TSimpleNotifier<int>(0);

        public TSimpleNotifier<bool> AllAwardCanGet { get { return mAllAwardCanGet; } }

        /// <summary>
        /// 激活码得到的奖励列表
        /// </summary>
        private List<GiftParam> mActivationGiftList = new List<GiftParam>();
        //是否开启每日/新手礼包
        public bool DailyAwardOpen
        {
            get { return mDailyAwardOpen; }
            private set { mDailyAwardOpen = value; }
        }

        public TSimpleNotifier<bool> DailyAwardCanGet { get { return mDailyAwardCanGet; } }

        public TSimpleNotifier<bool> AccumulateAwardCanGet{get{return mAccumulateAwardCanGet; } }
        //当月已经领取的天数
        public TSimpleNotifier<int> CurGotDays{get{return mCurGotDays;}}
        //激活码获得礼包的礼包名称
        public string ActivationGiftTitle { get; private set; }

        public TSimpleNotifier<bool> ChargeAwardCanGet { get { return mChargeAwardCanGet; } }

        public bool IsFirstChargeGet { get; internal set; }

        public bool IsAccumulateChargeGet { get; internal set; }

        public List<GiftParam> ActivationGiftList { get { return mActivationGiftList; } }

        /// <summary>
        /// The state query and the daily and accumulate claims send a null payload.
        /// </summary>
        public void RequestPackageState()
        {
            NetManager.GetInstance().SendToServerActivityProtcol((uint)PROTOCAL_ACTIVITY.PROTOCAL_ACTIVITY_PACKAGE_OPER, null);
        }

        public void RequestGetDailyAward()
        {
            NetManager.GetInstance().SendToServerActivityProtcol((uint)PROTOCAL_ACTIVITY.PROTOCAL_ACTIVITY_PACKAGE_GET_GIFT, null);
        }

        public void RequestGetAccumulateAward()
        {
            NetManager.GetInstance().SendToServerActivityProtcol((uint)PROTOCAL_ACTIVITY.PROTOCAL_ACTIVITY_PACKAGE_GET_ACCUMULATE, null);
        }

        public void RequestGetActivationCodeAward(string activationCode)
        {
            // The code string is passed on as the payload without any check.
            NetManager.GetInstance().SendToServerActivityProtcol((uint)PROTOCAL_ACTIVITY.PROTOCAL_ACTIVITY_PACKAGE_GET_ACTIVATION_CODE, activationCode);
        }

        public void RequestGetChargeAward(int chargeAwardId)
        {
            NetManager.GetInstance().SendToServerActivityProtcol((uint)PROTOCAL_ACTIVITY.PROTOCAL_ACTIVITY_GET_CHARGE_PACKAGE_AWARD, chargeAwardId);
        }

        /// <summary>
        /// Only stores the flag; no event is raised.
        /// </summary>
        internal void OnNotifyDailyAwardOpenState(bool openState)
        {
            DailyAwardOpen = openState;
        }

        /// <summary>
        /// Stores the daily flag and recomputes the aggregate, although the daily flag does not
        /// feed into it.
        /// </summary>
        public void OnNotifyDailyAwardCanGet(bool state)
        {
            mDailyAwardCanGet.Value = state;
            UpdateAllAwardCanGetState();
        }

        public void OnNotifyAccumulateAwardCanGet(bool state)
        {
            mAccumulateAwardCanGet.Value = state;
            UpdateAllAwardCanGetState();
        }

        public void OnNotifyChargeAwardCanGet(bool bState)
        {
            mChargeAwardCanGet.Value = bState;
            UpdateAllAwardCanGetState();
        }
       
        public void OnNotifyChargeAwardState(bool first, bool accumulate)
        {
            IsFirstChargeGet = first;
            IsAccumulateChargeGet = accumulate;
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyChargeAwardState, null);
        }

        /// <summary>
        /// 更新任一领取大礼包状态
        /// </summary>
        public void UpdateAllAwardCanGetState()
        {
            // Aggregate is accumulate OR charge; for example, daily true with accumulate and
            // charge both false gives false.
            mAllAwardCanGet.Value = mAccumulateAwardCanGet.Value || mChargeAwardCanGet.Value;
        }

        public void OnNotifyAccumulateAwardDays(int days)
        {
            mCurGotDays.Value = days;
        }

        /// <summary>
        /// The title is always replaced and the UI event always raised; a null gift list keeps the
        /// previous gifts.
        /// </summary>
        public void OnNotifyActivationCodeResult(string packageName,List<GiftParam>giftList)
        {
            ActivationGiftTitle = packageName;
            if(null!=giftList)
            {
                mActivationGiftList.Clear();
                // The items are copied into the internal list, so the caller can reuse its own
                // list afterwards.
                for(int i = 0;i <giftList.Count;i++)
                {
                    mActivationGiftList.Add(giftList[i]);
                }
            }
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyGotActivationGift, null);
        }
        /// <summary>
        /// Returns the activity entries whose OpenState is true.
        /// </summary>
        public List<ActivityData> GetActivityList()
        {
            return (TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<ActivityData>(XmlFileName.Activity,(ActivityData data)=>{
                return data.OpenState;
            }));
        }

        internal void OnNotifyGetChargeAwardResult(int chargeAwardId)
        {
            // Id 1 marks the first-charge award as taken; any other id marks the
            // accumulated-charge award.
            if (1 == chargeAwardId)
            {
                IsFirstChargeGet = true;
            }
            else
            {
                IsAccumulateChargeGet = true;
            }
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyChargeAwardResult, chargeAwardId);
        }
        public void Dispose()
        {
        }
    }
}
