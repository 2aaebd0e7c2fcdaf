/*
 * Delegates store config parsing entirely. Read passes the raw reader to GameStoreDataManager and
 * returns its result. Invoke then clears UserData's NeedUpdateStore flag, writes the local user
 * data and requests the recommended-store data.
 */
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class StoreConfigRev : AutoIReceriver<StoreConfigRev>, IReceriver
    {

        public StoreConfigRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            return xGameUtility.TSingleton<GameStoreDataManager>.GetInstance().OnServerNotifyUpdateConfig(mRev);
        }


        public void Invoke()
        {
            // The flag is changed before WriteUserLocalData runs, so anything that call saves sees
            // false.
            xGameUtility.TSingleton<UserData>.GetInstance().NeedUpdateStore = false;
            xGameUtility.TSingleton<UserData>.GetInstance().WriteUserLocalData();
            xGameUtility.TSingleton<StoreSystem>.GetInstance().recommendStoreMgr.RequestRecommendStore();
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
