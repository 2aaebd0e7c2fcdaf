/*
 * Drives one member slot of a group screen: name label, summoner icon, head frame, ready or
 * waiting marker and kick button. Each Show method first stores the character, server and icon
 * IDs, then calls _SetUI, which fills the label and icon and clears IsReset. Reset hides
 * everything and sets IsReset again, and GroupInviteType relies on this flag to find free slots.
 * Icons come from the UIManager cache, or on a miss are downloaded and applied in
 * _OnHttpDownloadComplete.
 */
using UnityEngine;
using xGameUtility;
using selneRo.RemoteScript;
using selneRo.Project.UIScript;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;

public class GroupPlayerItem : MonoBehaviour
{
    public int CurrentCharID
    {
        get; private set;
    }
    public int ServerID
    {
        get; private set;
    }
    public bool IsReset
    {
        get; private set;
    }

    private UILabel Name;
    private UITexture Icon;
    private UITexture HeadFrame;
    private GameObject objFrameEffect;
    private GameObject objWaitting;
    private GameObject objReady;
    private GameObject btnClose;
    private int iIconID = 0;
    private GameObject objState;

    void Awake()
    {
        XDataGroupPlayerItem mData = this.GetComponent<XDataGroupPlayerItem>();
        if(null != mData)
        {
            this.enabled = mData.enabled;
            Name = mData.Name;
            Icon = mData.Icon;
            HeadFrame = mData.HeadFrame;
            objFrameEffect = mData.objFrameEffect;
            objWaitting = mData.objWaitting;
            objReady = mData.objReady;
            btnClose = mData.BtnClose;
        }
        // objState is the common parent of the waiting and ready markers, so SetState can hide
        // both at once.
        objState = objWaitting.transform.parent.gameObject;

        if (btnClose)
        {
            // Clicking kick only raises OnKickGrouped with this slot's character ID, and the slot
            // itself is not changed here.
            UIEventListener.Get(btnClose).onClick = _OnClickKick;
        }
        // A fresh slot counts as empty until _SetUI runs.
        IsReset = true;
    }

    /// <summary>
    /// 显示自己的信息
    /// </summary>
    public void ShowSelfInfo()
    {
        CurrentCharID = TSingleton<UserData>.GetInstance().charId;
        ServerID = TSingleton<UserData>.GetInstance().serverId;
        iIconID = TSingleton<UserData>.GetInstance().charHead;
        string name = TSingleton<UserData>.GetInstance().charName;

        ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param
        {
            texHeadFrame = HeadFrame,
            objEffectRoot = objFrameEffect
        }, TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value);

        _SetUI(name);
        // The owner is shown as ready at once, and any other local player starts as waiting.
        if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
        {
            SetState(GroupPlayerState.Ready);
        }
        else
        {
            SetState(GroupPlayerState.Waitting);
        }
    }

    /// <summary>
    /// 显示好友的信息
    /// </summary>
    /// <param name="data"></param>
    public void ShowFriendInfo(FriendData data)
    {
        // A null friend leaves the slot unchanged, including IsReset.
        if(null == data)
        {
            return;
        }
        CurrentCharID = data.CharID;
        ServerID = data.BelongServerID;
        iIconID = data.CharIcon;
        string name = data.FriendName;
        ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param
        {
            texHeadFrame = HeadFrame,
            objEffectRoot = objFrameEffect
        }, data.HeadFrame);

        _SetUI(name);
        // Only the current team leader is shown as ready, and other friends start as waiting.
        if (TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId == CurrentCharID)
        {
            SetState(GroupPlayerState.Ready);
        }
        else
        {
            SetState(GroupPlayerState.Waitting);
        }

        _SetCloseState();
    }

    /// <summary>
    /// 显示非好友的信息
    /// </summary>
    /// <param name="charId"></param>
    /// <param name="serverId"></param>
    /// <param name="iconId"></param>
    /// <param name="name"></param>
    /// <param name="bReady"></param>
    /// <param name="headFrame"></param>
    public void ShowNoFriendInfo(int charId ,int serverId,int iconId,string name,bool bReady,int headFrame)
    {
        // A character ID of zero or below leaves the slot untouched.
        if (charId <= 0)
        {
            return;
        }
        CurrentCharID = charId;
        ServerID = serverId;
        iIconID = iconId;
        _SetUI(name);
        if (bReady)
            SetState(GroupPlayerState.Ready);
        else
            SetState(GroupPlayerState.Waitting);

        _SetCloseState();

        ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param
        {
            texHeadFrame = HeadFrame,
            objEffectRoot = objFrameEffect
        }, headFrame);
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="state"></param>
    public void SetState(GroupPlayerState state)
    {
        // None hides the whole marker group, while Waitting and Ready show it with exactly one of
        // the two markers. Any other value shows the group and leaves both markers as they were.
        if (GroupPlayerState.None == state)
        {
            NGUITools.SetActive(objState, false);
        }
        else
        {
            NGUITools.SetActive(objState, true);
            if (GroupPlayerState.Waitting == state)
            {
                NGUITools.SetActive(objWaitting, true);
                NGUITools.SetActive(objReady, false);
            }
            else if (GroupPlayerState.Ready == state)
            {
                NGUITools.SetActive(objWaitting, false);
                NGUITools.SetActive(objReady, true);
            }
        }
    }

    private void _SetCloseState()
    {
        // Only the group owner sees the kick button on a member, and for non-owners both branches
        // hide it.
        if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
        {
            if (null != btnClose)
                NGUITools.SetActive(btnClose, true);
        }
        else
        {
            if(TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId == CurrentCharID)
            {
                if (null != btnClose)
                    NGUITools.SetActive(btnClose, false);
            }
            else
            {
                if (null != btnClose)
                    NGUITools.SetActive(btnClose, false);
            }
        }
    }

    public void Reset()
    {
        // CurrentCharID, ServerID and iIconID keep their values, and only the visuals and IsReset
        // change.
        SetState(GroupPlayerState.None);
        if (Name)
        {
            Name.text = string.Empty;
        }
        NGUITools.SetActive(Icon.cachedGameObject, false);
        if(null != btnClose)
            NGUITools.SetActive(btnClose, false);
        ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param
        {
            texHeadFrame = HeadFrame,
            objEffectRoot = objFrameEffect
        }, 0);
        IsReset = true;
    }

    /// <summary>
    /// Callers must set ServerID and iIconID before this, because the icon lookup and download read
    /// them.
    /// </summary>
    private void _SetUI(string name)
    {
        if (Name)
        {
            Name.text = name;
        }
        if (null != Icon)
        {
            NGUITools.SetActive(Icon.cachedGameObject, true);
            // For icon 12 on server 3, the cache lookup uses server 3 and "12". On a miss the
            // download asks for "12.jpg" under the same server.
            Texture2D _texture = UIManager.Instance.GetSummonerIcon(ServerID, iIconID.ToString());
            if (null != _texture)
            {
                Icon.mainTexture = _texture;
            }
            else
            {
                TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(
                    ServerID,
                    iIconID + ".jpg",
                    _OnHttpDownloadComplete
                    );
            }
        }
        // This is cleared even when Icon is missing, so the slot counts as used once a name has
        // been set.
        IsReset = false;
    }

    private void _OnClickKick(GameObject go)
    {
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OnKickGrouped, CurrentCharID);
    }

    private void _OnHttpDownloadComplete(object param)
    {
        if (null != Icon)
        {
            // The lookup uses the IDs held when the download finishes, so a slot refilled in the
            // meantime shows the newer member's icon if that one is cached. The callback parameter
            // is ignored.
            Texture2D _texture = UIManager.Instance.GetSummonerIcon(ServerID, iIconID.ToString());
            if (null != _texture)
            {
                Icon.mainTexture = _texture;
            }
        }
    }
}
