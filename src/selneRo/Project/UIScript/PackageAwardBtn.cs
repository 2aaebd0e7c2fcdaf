/*
 * Drives the package award button. Its red point mirrors PackageAwardSystem.AllAwardCanGet, and a
 * click switches the game to the PACK_AWARD state. Subscriptions to award, charge and UI logic
 * events wait until the game first reaches GAME_HOME, and the state listener removes itself at
 * that point. Charge reward eligibility is worked out from the first-charge and accumulated-charge
 * claimed flags and the total charge, then reported to
 * PackageAwardSystem.OnNotifyChargeAwardCanGet. chargeAwardNum is set only by Init, which runs on
 * the charge reward state event; until then the accumulated check in OnChargeChanged cannot pass,
 * because it needs chargeAwardNum > 0.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.ChargeSystem;

namespace selneRo.Project.UIScript
{
    public class PackageAwardBtn : MonoBehaviour
    {
        public GameObject objPackageRedPoint;

        //记录充值赠送
        private int chargeAwardNum;
        /// <summary>
        /// Cached copies of PackageAwardSystem's first-charge and accumulated-charge claimed flags,
        /// re-read just before each check that uses them.
        /// </summary>
        private bool bFirstChargeAward = false;
        private bool bAccuChargeAward = false;
        /// <summary>
        /// If a sibling XDataPackageAwardBtn component is present, copies its enabled state and red
        /// point reference, then starts listening for game state changes.
        /// </summary>
        void Awake()
        {
            var cfg = GetComponent<XDataPackageAwardBtn>();
            if (cfg != null)
            {
                this.enabled = cfg.enabled;
                this.objPackageRedPoint = cfg.objPackageRedPoint;

            }
			
            TSingleton<GameStateManager>.GetInstance().CurrentStateNotifier.AddListener(_OnGameStateChanged);
        }

        /// <summary>
        /// Runs on every state change until GAME_HOME arrives, then unsubscribes itself and wires
        /// the events, so later returns to GAME_HOME do nothing here.
        /// </summary>
        void _OnGameStateChanged(Assets.Scripts.GameStates.GameState cur, Assets.Scripts.GameStates.GameState last)
        {
            if (cur == Assets.Scripts.GameStates.GameState.GAME_HOME)
            {
                TSingleton<GameStateManager>.GetInstance().CurrentStateNotifier.RemoveListener(_OnGameStateChanged);
                InitEvent();
            }
        }

        /// <summary>
        /// Guards InitEvent so the three listeners are attached at most once per instance.
        /// </summary>
        private bool mHasInitEvent = false;
        void InitEvent()
        {
            if (mHasInitEvent)
            {
                return;
            }
            mHasInitEvent = true;

            TSingleton<PackageAwardSystem>.GetInstance().AllAwardCanGet.AddListener(OnChangePackageCanGetState);
            TSingleton<ChargeSystem>.GetInstance().TotalChargeMoney.AddListener(OnChargeChanged);
            TSingleton<GameLogic.UILogic.UILogicManager>.GetInstance().AddEventListener(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.EUILogicEvent_EventChargeRewardStateChanged, _OnNotifyChargeAwardState);
        }
        void RemoveEvent()
        {
            TSingleton<PackageAwardSystem>.GetInstance().AllAwardCanGet.RemoveListener(OnChangePackageCanGetState);
            TSingleton<ChargeSystem>.GetInstance().TotalChargeMoney.RemoveListener(OnChargeChanged);
            TSingleton<GameLogic.UILogic.UILogicManager>.GetInstance().RemoveEventListener(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.EUILogicEvent_EventChargeRewardStateChanged, _OnNotifyChargeAwardState);
        }
        /// <summary>
        /// Detaches all three listeners when the button is destroyed.
        /// </summary>
        void OnDestroy()
        {
            RemoveEvent();
        }

        void OnClick()
        {
            OnClickPackageAward();
        }

        void OnClickPackageAward()
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(Assets.Scripts.GameStates.GameState.PACK_AWARD);
        }

        /// <summary>
        /// The red point is active exactly while AllAwardCanGet is true, and is skipped when no red
        /// point object is assigned.
        /// </summary>
        void OnChangePackageCanGetState(bool cur, bool last)
        {
            if (objPackageRedPoint)
            {
                objPackageRedPoint.SetActive(cur);
            }
        }

        /// <summary>
        /// Called when the total charge changes. With a positive total, the award counts as
        /// claimable if the first-charge reward is still unclaimed; otherwise it is claimable if
        /// the accumulated reward is unclaimed and the total has reached chargeAwardNum.
        /// </summary>
        void OnChargeChanged(int iCur, int iLast)
        {
            //当进入程序时候要判断一下（由于提审版的原因，玩家的充值金额不为0但没有游戏记录）
            bool bCanGet = false;
            if (iCur > 0)
            {
                bFirstChargeAward = TSingleton<GameLogic.Others.PackageAwardSystem>.GetInstance().IsFirstChargeGet;
                if (!bFirstChargeAward)
                {
                    bCanGet = true;
                }
                else
                {
                    bAccuChargeAward = TSingleton<GameLogic.Others.PackageAwardSystem>.GetInstance().IsAccumulateChargeGet;
                    // Example: with chargeAwardNum 600, a total of 599 does not qualify and 600
                    // does; while chargeAwardNum is still 0 this branch never qualifies.
                    if (!bAccuChargeAward && chargeAwardNum > 0 && iCur >= chargeAwardNum)
                    {
                        bCanGet = true;
                    }
                }
            }
            // Only a true result is forwarded, so this handler never clears a claimable state that
            // was set earlier.
            if (bCanGet)
            {
                TSingleton<GameLogic.Others.PackageAwardSystem>.GetInstance().OnNotifyChargeAwardCanGet(bCanGet);
            }
        }

        void _OnNotifyChargeAwardState(object param)
        {
            Init();
        }

        /// <summary>
        /// Reads the accumulate-charge award config; if none is found, chargeAwardNum keeps its
        /// previous value before the check runs.
        /// </summary>
        void Init()
        {
            global::selneRo.DataManager.RewardData.ChargeAwardData awardData = TSingleton<global::selneRo.DataManager.RewardData.ChargeAwardDataManager>.GetInstance().GetData((int)global::selneRo.DataManager.RewardData.EGetChargeAwardType.ECT_ACCUMULATE_CHARGE);
            if (awardData != null)
            {
                // Amount is scaled by 100 before it is compared with TotalChargeMoney; for
                // example, Amount 6 gives 600.
                chargeAwardNum = awardData.Amount * 100;
            }
            _CheckIsCanGetChargeAward();
        }

        /// <summary>
        /// Checks the two conditions independently and ORs them: first charge unclaimed with a
        /// positive total, or accumulated reward unclaimed with the total at least chargeAwardNum.
        /// Unlike OnChargeChanged, it always reports the result, so it can also report false.
        /// </summary>
        void _CheckIsCanGetChargeAward()
        {
            bool bCanGet = false;
            bFirstChargeAward = TSingleton<GameLogic.Others.PackageAwardSystem>.GetInstance().IsFirstChargeGet;
            if (!bFirstChargeAward)
            {
                if (TSingleton<GameLogic.Others.ChargeSystem.ChargeSystem>.GetInstance().TotalChargeMoney.Value > 0)
                {
                    bCanGet = true;
                }
            }
            bAccuChargeAward = TSingleton<GameLogic.Others.PackageAwardSystem>.GetInstance().IsAccumulateChargeGet;
            if (!bAccuChargeAward)
            {
                if (TSingleton<GameLogic.Others.ChargeSystem.ChargeSystem>.GetInstance().TotalChargeMoney.Value >= chargeAwardNum)
                {
                   bCanGet = true;
                }
            }
            TSingleton<GameLogic.Others.PackageAwardSystem>.GetInstance().OnNotifyChargeAwardCanGet(bCanGet);
        }


    }
}
