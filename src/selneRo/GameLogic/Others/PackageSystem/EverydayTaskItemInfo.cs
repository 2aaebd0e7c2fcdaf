/*
 * Carries one daily task's runtime progress and claim flags and resolves its configuration row
 * from EverydayTaskMgr on demand.
 */
using selneRo.DataManager.Others;
using xGameUtility;


namespace selneRo.GameLogic.Others.PackageSystem
{
    public class EverydayTaskItemInfo
    {
        private EverydayTaskData mData;
        public int ID {get; internal set; }
        public int finishNum {get; internal set; }
        public bool isGotAward { get; internal set; }
        public bool isCanGet { get; internal set; }

        public EverydayTaskData data
        {
            get
            {
                // Looks the row up again whenever none is cached or the cached row's ID differs
                // from ID; a missing row stays null and is retried on the next read.
                if(mData == null || mData.ID != ID)
                {
                    mData = TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.GetDataByID(ID);
                }
                return mData;
            }
        }

        public bool hasAward
        {
            get
            {
                bool has = false;
                // hasAward and hasButton both read false while no configuration row is found.
                if(data != null)
                {
                    has = data.awardScore > 0;
                }
                return has;
            }
        }

        public bool hasButton
        {
            get
            {
                bool has = false;
                if(data != null)
                {
                    has = data.buttonJumpType != ButtonJumpType.None;
                }
                return has;
            }
        }
    }
}
