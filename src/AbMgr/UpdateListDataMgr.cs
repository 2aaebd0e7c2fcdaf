using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;

namespace AbMgr
{
    /// <summary>
    /// The resource update at login: the update-list version the server announced
    /// (PublicNotifyUpdateRev keeps it in PlayerPrefs) against the version of the local bundles.
    /// A list no newer than the local one needs nothing and the update is done at once. A newer
    /// list needs bundles that cannot be fetched here (the bundles are local folders and no
    /// resource server is known), so the update stays unfinished.
    /// </summary>
    public class UpdateListDataMgr : TSingleton<UpdateListDataMgr>
    {
        private bool m_bTeachResLoaded;

        public bool IsCheckUpdataSuc { get; private set; }
        public bool NeedDownloadRes { get; private set; }
        public bool IsUpdateSuc { get; private set; }

        public void DynamicUpdate()
        {
            _Check(false);
        }

        /// <summary>
        /// The update of the tutorial resources; nothing is needed once they are loaded.
        /// </summary>
        public void DynamicUpdateTeach()
        {
            _Check(m_bTeachResLoaded);
        }

        public void SetFirstLoadTeachResComplete()
        {
            m_bTeachResLoaded = true;
        }

        private void _Check(bool bLoaded)
        {
            IsCheckUpdataSuc = false;
            IsUpdateSuc = false;
            int iServerVer = PlayerPrefs.GetInt(GlobalDefine.GAME_UPDATELIST_VER, 0);
            int iLocalVer = TSingleton<ABDependenceDataMgr>.GetInstance().CurUpdateListVer;
            NeedDownloadRes = !bLoaded && iServerVer > iLocalVer;
            IsCheckUpdataSuc = true;
            if (NeedDownloadRes)
            {
                DevDebug.LogError(string.Format("UpdateListDataMgr: update list {0} is newer than the local bundles ({1}) and cannot be fetched", iServerVer, iLocalVer));
                return;
            }
            IsUpdateSuc = true;
        }
    }
}
