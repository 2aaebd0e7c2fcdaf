/*
 * Shows one pending friend request as a list row and turns its accept and refuse buttons into UI
 * logic events. Awake copies widget references from a sibling XDataApplyFriendItem, then wires the
 * button handlers. UpdateApplyItem fills the row from a FriendData and stores the requester's
 * character and server ids, which the click handlers later send as a FriendSystem.PlayerID. The
 * summoner icon comes from the UI manager's cache or, on a miss, from an asynchronous download
 * whose completion callback reads the stored ids again.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.RemoteScript;
using selneRo.RemoteScript.Struct.SocialSend;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.UIScript;

public class ApplyFriendItem : MonoBehaviour {

    private UITexture _texIcon = null;
    private UILabel Label_Name = null;
    private UILabel Label_Honor = null;
    private GameObject AcceptButton = null;
    private GameObject RefuseButton = null;
    private UITexture _texHeadFrame = null;

    private HonorInfoManager mHonorInfoMgr = null;
    /// <summary>
    /// Character, server and icon ids of the shown requester. They stay -1 until UpdateApplyItem
    /// runs, and the click handlers treat that as no request.
    /// </summary>
    private int _curCharId = -1;
    private int _curCharServerId = -1;
    private int _curHeadId = -1;

    public int ApplyFriendCharID
    {
        get { return _curCharId; }
    }

    void Awake()
    {
        // Widget references come from this component, not from child lookups. Without it every
        // widget field stays null, and each later step that checks for null is skipped.
        XDataApplyFriendItem dataScript = this.GetComponent<XDataApplyFriendItem>();
        if (dataScript != null)
        {
            enabled = dataScript.enabled;
            _texIcon = dataScript._texIcon;
            Label_Name = dataScript.Label_Name;
            Label_Honor = dataScript.Label_Honor;
            AcceptButton = dataScript.AcceptButton;
            RefuseButton = dataScript.RefuseButton;
            _texHeadFrame = dataScript._texHeadFrame;
        }

        _Init();
    }

    private void _Init()
    {
        _InitComponent();
    }

    private void _InitComponent()
    {
        Transform trans = this.transform;

        mHonorInfoMgr = trans.GetComponent<HonorInfoManager>();

        if (AcceptButton != null)
        {
            UIEventListener.Get(AcceptButton).onClick = this._OnClickAccept;
        }

        if (RefuseButton != null)
        {
            UIEventListener.Get(RefuseButton).onClick = this._OnClickRefuse;
        }
    }

    private void UpdateApplyItem(FriendData data)
    {
        // A null entry blanks the name, head frame and honor label but leaves the stored ids and
        // the icon as they were.
        if (data == null)
        {
            _ClearItemInfo();
            return;
        }

        if (_texIcon != null)
        {
            int nServerID = data.BelongServerID;
            Texture2D summonerIcon = PlayerUIManager.UIManager.Instance.GetSummonerIcon(nServerID, data.CharIcon.ToString());
            if (null != summonerIcon)
            {
                _texIcon.mainTexture = summonerIcon;
            }
            else
            {
                // On a cache miss the icon is requested as the icon id plus ".jpg". The texture is
                // only set once _OnHttpDownloadComplete finds it in the cache.
                SummonerIconMgr.GetInstance().requestGetSummonerIcon(nServerID, data.CharIcon.ToString() + ".jpg", _OnHttpDownloadComplete);
            }

            _curHeadId = data.CharIcon;
        }

        if (_texHeadFrame)
        {
            _texHeadFrame.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(data.HeadFrame);
        }
       
        if (Label_Name != null)
        {
            Label_Name.text = string.Format("{0}", data.FriendName);
        }
        PlayerHonorData honorData = PlayerHonorDataManager.GetInstance().GetLevelDataByHonorValue(data.HonorValue);
        if (honorData != null)
        {
            _SetHonorIcon(honorData);
        }

        _curCharServerId = data.BelongServerID;
        _curCharId = data.CharID;
    }

    private void _SetHonorIcon(PlayerHonorData honorData)
    {
        if (honorData == null)
        {
            return;
        }

        // The manager may not have been found in _InitComponent, so it is looked up again here.
        // Without one the honor display is left unchanged.
        if (this.mHonorInfoMgr == null)
        {
            mHonorInfoMgr = this.transform.GetComponent<HonorInfoManager>();
        }

        if (this.mHonorInfoMgr != null)
        {
            mHonorInfoMgr.UpdateHonorInfo(honorData, PlayerRankTypeDefine.None);
        }
    }

    private void _ClearItemInfo()
    {
        if( Label_Name != null )
        {
            Label_Name.text = string.Empty;
        }   

        if (_texHeadFrame)
        {
            _texHeadFrame.mainTexture = null;
        }

        if ( Label_Honor != null )
        {
            Label_Honor.text = string.Empty;
        }
    }

    private void _OnClickAccept(GameObject go)
    {
        // Ignores clicks before a request is shown, since _curCharId starts at -1.
        if (_curCharId <= 0)
        {
            return;
        }
        int nMaxFriends = 50;
        // The friend cap is read from the global parameters, and if that lookup fails the click
        // does nothing. For a cap of 50, a list of 49 friends accepts, while a list of 50 shows
        // the no-space message instead.
        if( LevelInfoManager.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_FRIENDS_DEFAULT_MAXFRIENDSCOUNT, out nMaxFriends) )
        {
            if (FriendSystem.Instance.FriendList.Count < nMaxFriends)
            {
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_ACCEPTADDFRIENDAPPLY, new FriendSystem.PlayerID(_curCharId, _curCharServerId));
            }
            else
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIStringHelper.GetUIStringInfo(StringDefine.REMOTE_FRIENDNOSPACE), MessageTipType.Default);
            }
        }
    }

    private void _OnClickRefuse(GameObject go)
    {
        if (_curCharId <= 0)
        {
            return;
        }

        UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_REFUSEADDFRIENDAPPLY, new FriendSystem.PlayerID(_curCharId, _curCharServerId));
       
    }

    private void _OnHttpDownloadComplete(object param)
    {
        // Uses the ids stored when the row was filled, not those of the original request, so it
        // shows the icon of whichever requester the row holds when the download completes. If the
        // cache still misses, the old texture stays.
        if (_texIcon != null)
        {
            int nServerID = _curCharServerId;
            Texture2D summonerIcon = PlayerUIManager.UIManager.Instance.GetSummonerIcon(nServerID, _curHeadId.ToString());
            if (null != summonerIcon)
            {
                _texIcon.mainTexture = summonerIcon;
            }
        }

    }

    private void _DeleteItem()
    {
        DestroyImmediate(this.gameObject);
    }
}
