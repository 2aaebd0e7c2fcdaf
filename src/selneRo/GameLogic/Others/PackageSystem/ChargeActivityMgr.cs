/*
 * Keeps track of whether a charge reward can be claimed, and sends the server requests for package
 * state and reward claims. The server sets the first-charge and accumulated flags. Init subscribes
 * to the charge total, so each change to the total recomputes claimability. UpdateActivityState
 * pushes its result into ChargeAwardCanGet and then asks PackageSystem to refresh its warning.
 * Dispose clears the notifier's listeners and unsubscribes, so Init must be called again before
 * total changes are tracked.
 */
using selneRo.DataManager.Others;
using selneRo.DataManager.RewardData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using System;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others.ChargeSystem;


namespace selneRo.GameLogic.Others.PackageSystem
{
    public class ChargeActivityMgr : IDisposable
    {
        /// <summary>
        /// Guards AddListener so that repeated Init calls subscribe only once. Dispose resets it.
        /// </summary>
        private bool mAddListener = false;
        //充值奖励可领取状态
        private TSimpleNotifier<bool> mChargeAwardCanGet = new TSimpleNotifier<bool>(false);

        public ChargeActivityMgr()
        {
        }
        public TSimpleNotifier<bool> ChargeAwardCanGet { get { return mChargeAwardCanGet; } }


        public bool IsFirstChargeGet { get; internal set; }

        public bool IsAccumulateChargeGet { get; internal set; }

        public void RequestPackageState()
        {
            NetManager.GetInstance().SendToServerActivityProtcol((uint)PROTOCAL_ACTIVITY.PROTOCAL_ACTIVITY_PACKAGE_OPER, null);
        }
        public void RequestGetChargeAward(int chargeAwardId)
        {
            NetManager.GetInstance().SendToServerActivityProtcol((uint)PROTOCAL_ACTIVITY.PROTOCAL_ACTIVITY_GET_CHARGE_PACKAGE_AWARD, chargeAwardId);
        }

        /// <summary>
        /// ID 1 is first charge and every other ID is accumulated. Claimability is re-derived
        /// before the UI event.
        /// </summary>
        internal void OnNotifyGetChargeAwardResult(int chargeAwardId)
        {
            if (1 == chargeAwardId)
            {
                IsFirstChargeGet = true;
            }
            else
            {
                IsAccumulateChargeGet = true;
            }
            UpdateActivityState();
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyChargeAwardResult, chargeAwardId);
        }

        /// <summary>
        /// UpdateWarn runs on every call, whatever the value, and UpdateActivityState ends by
        /// calling this method.
        /// </summary>
        internal void OnNotifyChargeAwardCanGet(bool bState)
        {
            mChargeAwardCanGet.Value = bState;
            PackageSystem.GetInstance().UpdateWarn();
        }

        /// <summary>
        /// Both flags are replaced before recomputing, so claimability follows the server's view of
        /// what has been claimed.
        /// </summary>
        internal void OnNotifyChargeAwardState(bool first, bool accumulate)
        {
            IsFirstChargeGet = first;
            IsAccumulateChargeGet = accumulate;
            UpdateActivityState();
        }

        internal void Init()
        {
            AddListener();
        }

        private void AddListener()
        {
            if(!mAddListener)
            {
                ChargeSystem.ChargeSystem.GetInstance().TotalChargeMoney.AddListener(OnChargeChanged);
                mAddListener = true;
            }

        }

        private void RemoveListener()
        {
            // This runs whether or not AddListener subscribed.
            ChargeSystem.ChargeSystem.GetInstance().TotalChargeMoney.RemoveListener(OnChargeChanged);
        }

        /// <summary>
        /// Both totals are ignored; the state is recomputed from the current total.
        /// </summary>
        private void OnChargeChanged(int cur, int last)
        {
            UpdateActivityState();
        }

        /// <summary>
        /// 更新活动状态
        /// </summary>
        private void UpdateActivityState()
        {
            // The accumulated check is reached only after the first-charge reward is claimed. When
            // both are claimed, the result stays false.
            bool bCanGetAward = false;
            int totalMoney = ChargeSystem.ChargeSystem.GetInstance().TotalChargeMoney.Value;
            if(!IsFirstChargeGet)
            {
                // Any positive total makes the first-charge reward claimable.
                if(totalMoney>0)
                {
                    bCanGetAward = true;
                }
            }
            else if(!IsAccumulateChargeGet)
            {
                int cost = 0;
                ChargeAwardData awardData = ChargeAwardDataManager.GetInstance().GetData(2);
                if (null != awardData)
                {
                    // For example, Amount 30 gives a cost of 3000, so a total of 2999 is not
                    // claimable and 3000 is.
                    cost = awardData.Amount * 100;
                }
                // When data ID 2 is missing, cost stays 0 and this test keeps the reward
                // unclaimable.
                if(cost>0&&totalMoney>=cost)
                {
                    bCanGetAward = true;
                }
            }
            OnNotifyChargeAwardCanGet(bCanGetAward);
        }

        /// <summary>
        /// Clears listeners on the notifier before unsubscribing from the charge total.
        /// </summary>
        public void Dispose()
        {
            mChargeAwardCanGet.Clear();
            RemoveListener();
            mAddListener = false;
        }
    }
}
