/*
 * Holds one kings activity's ID and reward state and resolves its data row from kingsMgr on
 * demand.
 */
using selneRo.DataManager.Others.Package;
using xGameUtility;


namespace selneRo.GameLogic.Others.PackageSystem
{
    public class KingsActivityInfo
    {
        private KingsActivityData mData;
        public int ID { get; internal set; }
        public State state { get; internal set; }

        public KingsActivityData data
        {
            get
            {
                // Loaded once and then cached: unlike the daily task item, a later change of ID
                // does not reload it, while a null result is retried on each read.
                if(mData == null)
                {
                    mData = TSingleton<PackageSystem>.GetInstance().kingsMgr.GetDataByID(ID);
                }
                return mData;
            }
        }

        //奖励状态
        public enum State
        {
            None,   //无奖励
            GotSuccess, //有奖励，并且可以领取
            GotFail,    //有奖励，不可领取
        }
    }
}
