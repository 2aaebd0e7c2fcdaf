/*
 * Displays one friend row and routes its buttons. Awake copies references from an
 * XDataMyFriendItem and finds the state label, online marker and buttons under the UIWidget child,
 * and Start locates the owning MyFriendsPanel. UpdateMyFriendItem fills the icon, frame, name,
 * status, dimming and honor from a FriendData. It keeps that data in m_data and its CharID in
 * _curCharId, which the delete, invite, chat and icon-download handlers read later.
 */
using UnityEngine;
using selneRo.Project.UIScript;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.RemoteScript;
using selneRo.GameLogic.UILogic;
using FriendSystem = selneRo.Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using xGameUtility;

public class MyFriendItem : MonoBehaviour
{
    /// <summary>
    /// Alpha applied to the row when the friend is neither online nor in combat.
    /// </summary>
    private const float LeaveAlpha = 0.5f;
    private MyFriendsPanel mFriendPanel;
	private HonorInfoManager honorInfoMgr;
	
	private UITexture _texIcon;
    public UITexture texHeadFrame;
	private UILabel Label_Name;
	private UILabel lbFriendState;
	
	private GameObject objOnline;

    public int MyFriendCharID
    {
        get { return _curCharId; }
    }
	private UIWidget itemWidget;

    //button
    private GameObject objChatButton;
    private GameObject objInviteButton;
    private GameObject objDeleteButton;

    private FriendData m_data;
    private int _curCharId = 0;


	public FriendData CurrentFriendData
	{
		get;
		private set;
	}

	void Awake()
	{
		XDataMyFriendItem item = GetComponent<XDataMyFriendItem>();

		if (item != null)
		{
			enabled = item.enabled;
			_texIcon = item._texIcon;
			Label_Name = item.Label_Name;
			texHeadFrame = item.texHeadFrame;
		}
        _InitComponent();
	}

	void Start () 
	{
		// Searched in Start rather than Awake; until then mFriendPanel is null and inviting an
		// online friend does nothing.
		mFriendPanel = NGUITools.FindInParents<MyFriendsPanel>(gameObject);
	}
    private void _InitComponent()
    {
        UnityEngine.Transform oTrans = transform;
		UnityEngine.Transform root = oTrans.Find ("UIWidget");
		if (root != null) 
		{
			itemWidget = root.GetComponent<UIWidget>();
			lbFriendState = root.Find ("Label_State").GetComponent<UILabel>();
			objOnline = root.Find ("HonorIcon/OnLine").gameObject;

            objDeleteButton = root.Find("DeleteButton").gameObject;
            
            if ( objDeleteButton != null )
            {
                UIEventListener.Get(objDeleteButton).onClick = _OnClickDelete;
            }

            objInviteButton = root.Find("InviteButton").gameObject;
			if( objInviteButton != null )
            {
                UIEventListener.Get(objInviteButton).onClick = _OnCLickInvite;
            }
			
            objChatButton = root.Find("ChatButton").gameObject;
            if ( objChatButton != null )
            {
                UIEventListener.Get(objChatButton).onClick = _OnCLickChat;
            }
		}
		
		honorInfoMgr = oTrans.GetComponent<HonorInfoManager>();
    }

    void OnDestroy()
    {
    }
    

    public void UpdateMyFriendItem(FriendData data)
    {
        // A null update is ignored, leaving the previous friend's data and id in place.
        if ( data==null )
            return;
            
        m_data = data;

		if (_texIcon != null)
		{
			int serverId = data.BelongServerID;
			// Uses the cached icon if there is one; otherwise it requests a download, and
			// _OnHttpDownloadComplete repeats the cache lookup when that finishes.
			Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId,data.CharIcon.ToString());
			if (null != tex)
			{
				_texIcon.mainTexture = tex;
				_texIcon.MarkAsChanged();
			}
			else
			{
				xGameUtility.TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(serverId,data.CharIcon.ToString()+".jpg",_OnHttpDownloadComplete);
			}
		}

           
        if(texHeadFrame)
        {
            texHeadFrame.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(data.HeadFrame);
        }

		if (Label_Name != null)
		{
			Label_Name.text = string.Format("{0}", data.FriendName);
		}

        if (lbFriendState)
        {
            string strState = EnumToStringHelper.FriendStatusToString(data.CurrentStatus);
            lbFriendState.text = string.Format("{0}", strState);
        }

        // Online and in-combat friends show at full alpha with the online marker. Every other
        // status uses LeaveAlpha, so an offline friend's row is drawn at half opacity.
        if (data.CurrentStatus == FriendStatus.StatusOnLine ||
            data.CurrentStatus == FriendStatus.StatusInCombat)
        {
			if(itemWidget != null)
			{
				itemWidget.alpha = 1;
			}
          
            NGUITools.SetActive(objOnline, true);
        }
        else
        {
			if(itemWidget != null)
			{
				itemWidget.alpha = LeaveAlpha;
			}
            NGUITools.SetActive(objOnline, false);
        }
		
		PlayerHonorData honorData = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelDataByHonorValue(data.HonorValue);
		if(honorData != null)
		{
			_SetHonorIcon(honorData);
		}

		// SendMessage reaches each component on this GameObject that has a SetFriend method;
		// DontRequireReceiver means nothing is logged when none exists.
		SendFriendDataToRedPoint (m_data);
		// Set last, so the delete handler stays inactive (id 0) until the first non-null update
		// finishes.
		_curCharId = data.CharID;
	}

	private void SendFriendDataToRedPoint(FriendData friendData)
	{
		SendMessage ("SetFriend",friendData,SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// when is edit state, we need hide some buttons
	/// </summary>
	public void EditMyFriendItem( bool bEdit )
	{
		NGUITools.SetActive(objInviteButton, !bEdit);
		NGUITools.SetActive(objChatButton, !bEdit);
		NGUITools.SetActive(objDeleteButton, bEdit);
	}


	private void _SetHonorIcon(PlayerHonorData honorData)
	{
		if(honorData == null)
		{
			return;
		}

		if(honorInfoMgr == null)
		{
			honorInfoMgr = transform.GetComponent<HonorInfoManager>();
		}

		if(honorInfoMgr != null)
		{
			// The rank type is passed as its default value, so only the honor data drives what is
			// displayed.
			honorInfoMgr.UpdateHonorInfo(honorData, default(PlayerRankTypeDefine));
		}
	}

    private void _OnClickDelete(GameObject go)
    {
        // A zero id means no friend data has been applied yet, so the dialog is not opened. The
        // request carries both the char id and the friend's server.
        if ( _curCharId>0 )
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent( UILogicEventDefine.EUILogicEvent.OpenDelFriendDlg, new FriendSystem.PlayerID(_curCharId, m_data.BelongServerID) );
        }
    }
	
	private void _OnCLickInvite(GameObject go)
	{
		// Only StatusOnLine allows an invite. In-combat or offline friends get a message box
		// instead, and so do rows with no data.
		if(m_data != null && m_data.CurrentStatus == FriendStatus.StatusOnLine)
		{
			if(mFriendPanel != null)
			{
				mFriendPanel.InviteBattle(m_data);
			}
		}
		else
		{
			PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(302),MessageTipType.Default);
		}
	}
    private void _OnCLickChat(GameObject go)
    {
        if(m_data != null)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<ChatPanel>(UIDefine.ChatPanelPrb).Show();
            TSingleton<ChatSystem>.GetInstance().SetCurrentChatTarget(m_data.CharID);
        }

    }

	private void _OnHttpDownloadComplete(object param)
	{
		// The lookup uses m_data as it is when the download completes, not the values of the
		// original request. If the cache still has no texture, the current icon stays.
		if (_texIcon != null)
		{
			int serverId = m_data.BelongServerID;
			Texture2D tex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId,m_data.CharIcon.ToString());
			if (null != tex)
			{
				_texIcon.mainTexture = tex;
				_texIcon.MarkAsChanged();
			}
		}
	}
}
