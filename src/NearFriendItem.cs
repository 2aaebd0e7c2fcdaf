/*
 * A single row in the nearby-players list. Awake copies the enabled flag from a sibling
 * XDataNearFriendItem, finds the child widgets and wires the invite and add buttons.
 * UpdateNearFriendInfo stores the entry, then fills in the name, head frame, honor badge and icon.
 * The icon comes from a cache, or from a download whose callback reads the cache again using the
 * stored entry. The add button sends an add-friend request for the stored character ID and server
 * ID.
 */
using UnityEngine;

using selneRo.DataManager.HonorData;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.UIScript;

using selneRo.GameLogic.UILogic;

public class NearFriendItem : MonoBehaviour
{
    public int CurrentCharID { get; private set; }
    public NearFriendData.NearFriendInfo CurrentNearFriendData { get; private set; }

    HonorInfoManager mHonorInfoMgr = null;
    UITexture Icon = null;
    UITexture HeadFrame = null;
    UILabel Name = null;
    GameObject btnAdd = null;

    void Awake()
    {
        XDataNearFriendItem XData = GetComponent<XDataNearFriendItem>();
        if (XData != null)
        {
            enabled = XData.enabled;
        }

        _Init();
    }

    void _Init()
    {
        _InitComponent();
    }

    void _InitComponent()
    {
        Transform panel = transform;

        Icon = panel.Find("Item/Texture_Icon").GetComponent<UITexture>();
        HeadFrame = panel.Find("Item/Texture_Icon/HeadFrame").GetComponent<UITexture>();
        Name = panel.Find("Item/Label_Name").GetComponent<UILabel>();

        GameObject btnInvite = panel.Find("Item/InviteButton").gameObject;
        if (btnInvite != null)
        {
            UIEventListener.Get(btnInvite).onClick = _OnClickInvite;
        }

        btnAdd = panel.Find("Item/AddButton").gameObject;
        if (btnAdd != null)
        {
            UIEventListener.Get(btnAdd).onClick = _OnClickAddFriend;
        }

        mHonorInfoMgr = panel.GetComponent<HonorInfoManager>();
    }

    public void UpdateNearFriendInfo(NearFriendData.NearFriendInfo info)
    {
        // Entries with an ID of zero or less are ignored, so the row keeps its previous data and
        // visuals.
        if (info.Id <= 0)
        {
            return;
        }

        // The entry is stored before any visuals are set, because the download callback and the
        // add button both read these properties later.
        CurrentCharID = info.Id;
        CurrentNearFriendData = info;

        if (Name != null)
        {
            Name.text = info.name;
        }

        if (Icon != null)
        {
            int serverid = info.serverId;

            // The cache key is IconId as text, while the download asks for the same text plus
            // ".jpg": IconId 12 looks up "12" and requests "12.jpg".
            Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverid, info.IconId.ToString());
            if (null != tex)
            {
                Icon.mainTexture = tex;
            }
            else
            {
                // The callback reads CurrentNearFriendData when the download finishes, so if the
                // row has been given another player by then, that player's icon is used.
                selneRo.RemoteScript.SummonerIconMgr.Instance.requestGetSummonerIcon(serverid, info.IconId.ToString() + ".jpg", _OnHttpDownloadComplete);
            }
        }

        if (HeadFrame)
        {
            HeadFrame.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(info.HeadFrame);
        }

        // If the honor value maps to no level data, the honor badge is left as it was.
        PlayerHonorData levelData = PlayerHonorDataManager.Instance.GetLevelDataByHonorValue(info.Honor);
        if(levelData != null)
        {
            _SetHonorIcon(levelData);
        }
           
    }

    void _SetHonorIcon(PlayerHonorData honorData)
    {
        if (honorData == null)
        {
            return;
        }

        // Looks the component up again when _InitComponent did not find it.
        if (mHonorInfoMgr == null)
        {
            mHonorInfoMgr = transform.GetComponent<HonorInfoManager>();
        }

        if (mHonorInfoMgr != null)
        {
            mHonorInfoMgr.UpdateHonorInfo(honorData, PlayerRankTypeDefine.PlayerLevel); 
        }
    }


    void _OnClickInvite(GameObject go)
    {
        // Invite sends nothing; it only shows UI string 106 in a message box.
        PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(106), global::MessageTipType.Default);
    }

    void _OnClickAddFriend(GameObject go)
    {
        // CurrentCharID stays 0 until UpdateNearFriendInfo has accepted a valid entry.
        UILogicManager.Instance.RaiseUIEvent(UILogicEventDefine.EUILogicEvent.ReqRequestAddFriend, new FriendSystem.PlayerID(CurrentCharID, CurrentNearFriendData.serverId));
    }

    void _OnHttpDownloadComplete(object param)
    {
        if (Icon != null)
        {
            int serverid = CurrentNearFriendData.serverId;

            Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverid, CurrentNearFriendData.IconId.ToString());
            if (null != tex)
            {
                Icon.mainTexture = tex;
            }
        }
    }
}
