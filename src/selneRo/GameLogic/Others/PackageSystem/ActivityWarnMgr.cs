/*
 * Watches the player's total charge money and asks the operator activity manager to re-request
 * activity state whenever that total changes. The listener is attached only when some operator
 * activity has a new, first or daily charge type.
 */
using selneRo.DataManager.Others;
using selneRo.DataManager.RewardData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using System;
using selneRo.GameLogic.Others.ChargeSystem;

namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// 活动红点的管理类
    /// </summary>
    public class ActivityWarnMgr : IDisposable
    {
        public enum TaskType
        {
            //充值任务
            Charge = 0,
        }

        public ActivityWarnMgr()
        {
        }

        /// <summary>
        /// Charge is the only activity listener set up here.
        /// </summary>
        public void AddOperatorActivityListener()
        {
            AddOperatorChargeListener();
        }

        /// <summary>
        /// Removal is unconditional, even when AddOperatorChargeListener never attached the
        /// listener.
        /// </summary>
        public void RemoveOperatorActivityListener()
        {
            ChargeSystem.ChargeSystem.GetInstance().TotalChargeMoney.RemoveListener(OnTotalMoneyChanged);
        }

        private void AddOperatorChargeListener()
        {
            bool oper = PackageSystem.GetInstance().operatorActivityMgr.GetActivityInfoByFunc((OperatorActivityInfo info)=>{
                return info.types.Exists((int x) => {
                    return ((int)OperatorActivityConstant.NewCharge == x
                            || (int)OperatorActivityConstant.FirstCharge == x)
                            || ((int)OperatorActivityConstant.DailyCharge == x);
                });
            }) != null;
            if (oper)
            ChargeSystem.ChargeSystem.GetInstance().TotalChargeMoney.AddListener(OnTotalMoneyChanged);
        }

        /// <summary>
        /// The current and previous totals are ignored; any change triggers a full state request.
        /// </summary>
        private void OnTotalMoneyChanged(int cur, int last)
        {
            UpdateActivityState();
        }

        /// <summary>
        /// 更新活动发生的变化
        /// </summary>
        private void UpdateActivityState()
        {
            PackageSystem.GetInstance().operatorActivityMgr.RequestUpdateActivityState();
        }


        public void Dispose()
        {
        }

    }
}
