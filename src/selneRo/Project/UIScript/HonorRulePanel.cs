/*
 * Shows the name and icon of the character behind an honor record: the local player's own data
 * when the record's player ID matches the logged-in character, otherwise that ID's friend entry.
 * Icons come from a cache first; on a miss a download is requested and the completion handler
 * repeats the lookup using the stored character ID. A null record hides both widgets, and a
 * non-friend ID leaves them unchanged.
 */
using UnityEngine;
using selneRo.GameLogic.Others.HonorSystem;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 荣誉规则界面
    /// </summary>
    public class HonorRulePanel : NGUIBasePanel
    {
        #region members

        /// <summary>
        /// 当前荣誉信息
        /// </summary>
        private PlayerHonorInfo mCurrentHonorInfo = null;

        /// <summary>
        /// Kept so the download callback can look the icon up again for the character being shown.
        /// </summary>
        private int iCharId = 0;

        /// <summary>
        /// Both widgets are replaced from the data component in Awake when one is present.
        /// </summary>
        public UITexture Icon = null;
        public UILabel Name = null;

        #endregion

        #region function

        public HonorRulePanel()
        {

        }

        /// <summary>
        /// Stores the record and fills the widgets at once; a later call replaces the record.
        /// </summary>
        public void Show(PlayerHonorInfo honorInfo)
        {
            base.Show();
            mCurrentHonorInfo = honorInfo;

            this._InitWhenShow();
        }


        public override bool Hide()
        {
            return base.Hide();
        }

        private void _InitWhenShow()
        {
            this._SetCharInfo();
        }

        /// <summary>
        /// The data source is chosen by comparing the record's PlayerID with the logged-in
        /// character ID.
        /// </summary>
        private void _SetCharInfo()
        {
            if (null != mCurrentHonorInfo)
            {
                iCharId = mCurrentHonorInfo.PlayerID;

                if(iCharId == xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charId)
                {
                    if(null != this.Name)
                    {
                        GameObject goPlayerName = this.Name.gameObject;
                        if (!goPlayerName.activeSelf)
                        {
                            goPlayerName.SetActive(true);
                        }
                        this.Name.text = string.Format("{0}", xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charName);
                    }

                    if (null != Icon)
                    {
                        GameObject goPlayerIcon = Icon.gameObject;
                        if (!goPlayerIcon.activeSelf)
                        {
                            goPlayerIcon.SetActive(true);
                        }

                        int iServerId = xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().serverId;


                        // The icon key is the head value as text; on a cache miss the same key
                        // plus .jpg is downloaded and _OnHttpDownloadComplete retries the lookup.
                        Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(iServerId, xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHead.ToString());
                        if (null != tex)
                        {
                            this.Icon.mainTexture = tex;
                        }
                        else
                        {
                            xGameUtility.TSingleton<selneRo.RemoteScript.SummonerIconMgr>.GetInstance().requestGetSummonerIcon(iServerId, xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHead + ".jpg", _OnHttpDownloadComplete);
                        }
                    }
                }
                else
                {
                    // For other players only friend data is read; if the ID is not a friend, the
                    // widgets keep whatever they showed before.
                    selneRo.Project.Assets.Scripts.DataManager.Friend.FriendData stFriendData = Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem.Instance.GetFriendData(iCharId);
                    if (null != stFriendData)
                    {
                        if(null != this.Name)
		                {
                            GameObject goPlayerName = this.Name.gameObject;
                            if (!goPlayerName.activeSelf)
                            {
                                goPlayerName.SetActive(true);
                            }
                            this.Name.text = string.Format("{0}", stFriendData.FriendName);
		                }

                        if (null != Icon)
                        {
                            GameObject goPlayerIcon = Icon.gameObject;
                            if (!goPlayerIcon.activeSelf)
                            {
                                goPlayerIcon.SetActive(true);
                            }

                            int iServerId = stFriendData.BelongServerID;

                            Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(iServerId, stFriendData.CharIcon.ToString());
                            if (null != tex)
                            {
                                this.Icon.mainTexture = tex;
                            }
                            else
                            {
                                xGameUtility.TSingleton<selneRo.RemoteScript.SummonerIconMgr>.GetInstance().requestGetSummonerIcon(iServerId, stFriendData.CharIcon + ".jpg", _OnHttpDownloadComplete);
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a record both widgets are hidden.
                if(null != this.Name)
                {
                    GameObject goPlayerName = this.Name.gameObject;
                    if (goPlayerName.activeSelf)
                    {
                        goPlayerName.SetActive(false);
                    }
                }

                if (null != Icon)
                {
                    GameObject goPlayerIcon = Icon.gameObject;
                    if (goPlayerIcon.activeSelf)
                    {
                        goPlayerIcon.SetActive(false);
                    }
                } 
            }
        }

        /// <summary>
        /// Ignores the parameter and repeats the cache lookup for the current iCharId, so if
        /// another record was shown meanwhile, that newer character's icon is looked up; the
        /// texture is set only when found.
        /// </summary>
        private void _OnHttpDownloadComplete(object param)
        {
            if(iCharId == xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charId)
            {
                if (null != Icon)
                {
                    int iServerId = xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().serverId;

                    Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(iServerId, xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHead.ToString());
                    if (null != tex)
                    {
                        this.Icon.mainTexture = tex;
                    }
                }
            }
            else
            {
                selneRo.Project.Assets.Scripts.DataManager.Friend.FriendData stFriendData = Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem.Instance.GetFriendData(iCharId);
                if (null != stFriendData)
                {
                    if (null != Icon)
                    {
                        int iServerId = stFriendData.BelongServerID;

                        Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(iServerId, stFriendData.CharIcon.ToString());
                        if (null != tex)
                        {
                            this.Icon.mainTexture = tex;
                        }
                    }
                }
            }
        }

        protected override void Awake()
        {
             // Widget references are copied from the companion data component before the base
             // Awake runs.
             XDataHonorRulePanel mData = GetComponent<XDataHonorRulePanel>();
             if (mData != null)
             {
                 this.enabled = mData.enabled;
                 this.Icon = mData.Icon;
                 this.Name = mData.Name;
             }

            base.Awake();
        }
        #endregion
    }
}
