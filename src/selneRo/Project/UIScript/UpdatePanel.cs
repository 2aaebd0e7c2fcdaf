using UnityEngine;
using xGameUtility;
using AbMgr;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Resource update screen of the login flow: the "CheckUpdate" child is shown while the update
    /// list is checked, the "Update" child while the new resources download.
    /// </summary>
    public class UpdatePanel : NGUIBasePanel
    {
        private GameObject mObjCheckUpdate;
        private GameObject mObjUpdate;

        protected override void Initialize()
        {
            base.Initialize();

            Transform check = _cachedTransform.Find("CheckUpdate");
            mObjCheckUpdate = check != null ? check.gameObject : null;
            Transform update = _cachedTransform.Find("Update");
            mObjUpdate = update != null ? update.gameObject : null;
        }

        public void ShowCheckUpdate()
        {
            Show();
            _SetState(true, false);
        }

        /// <summary>
        /// The check display may close once the update list has been checked.
        /// </summary>
        public bool CanHideCheckUpdate()
        {
            return TSingleton<UpdateListDataMgr>.GetInstance().IsCheckUpdataSuc;
        }

        /// <summary>
        /// Shows the download state; with keepCheck the check line stays on as well.
        /// </summary>
        public void ShowUpdate(bool keepCheck)
        {
            Show();
            _SetState(keepCheck, true);
        }

        /// <summary>
        /// The download display may close once every resource has been updated.
        /// </summary>
        public bool CanHide()
        {
            return TSingleton<UpdateListDataMgr>.GetInstance().IsUpdateSuc;
        }

        private void _SetState(bool check, bool update)
        {
            if (mObjCheckUpdate != null)
            {
                mObjCheckUpdate.SetActive(check);
            }
            if (mObjUpdate != null)
            {
                mObjUpdate.SetActive(update);
            }
        }
    }
}
