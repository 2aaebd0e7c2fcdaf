/*
 * Renders one row of an honor ranking list and lets the row expand to show win, match and rank
 * details. Awake resolves the child widgets by path. ShowItemInfo then feeds a PlayerHonorInfo
 * through ShowBaseInfo and ShowDetailInfo into those widgets and records charID and serverID for
 * later requests. A click toggles the row open, may ask FriendSystem for the player's details, and
 * broadcasts UpdateItemState through the parent so any other open row closes. After that the honor
 * panel is repositioned to follow the height change made through DynamicScrollItem.
 */
using UnityEngine;
using PlayerUIManager;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.UIScript;
using selneRo.RemoteScript;
using xGameUtility;

public class HonorItem : MonoBehaviour
{
	private void Awake()
	{
		// XDataHonorItem, when present on the same object, decides whether this behaviour stays
		// enabled and supplies the height added when the row opens. Init runs whether or not it
		// exists.
		XDataHonorItem component = base.GetComponent<XDataHonorItem>();
		if (component != null)
		{
			base.enabled = component.enabled;
			this.mExtraHeight = component.extraHeight;
		}
		this.Init();
	}

	private void Init()
	{
		this.InitComponent();
		// The panel is looked up once and kept. OnClick and RequestDetailInfo skip their panel
		// steps when it is null.
		this.mHonorPanel = UIManager.Instance.GetPanel<HonorPanel>(string.Empty);
	}

	private void InitComponent()
	{
		Transform transform = base.transform;
		// A child that is missing here leaves its field null, and most later Set steps test the
		// field before writing to it.
		Transform childTrans = transform.Find("Bg");
		if (childTrans)
		{
			this.mBgObj = childTrans.gameObject;
		}
		childTrans = transform.Find("Label_Name");
		if (childTrans)
		{
			this.mNameLabel = childTrans.GetComponent<UILabel>();
		}
		childTrans = transform.Find("Texture_Icon");
		if (childTrans)
		{
			this.mIconTex = childTrans.GetComponent<UITexture>();
		}
		childTrans = transform.Find("Texture_Icon/HeadFrame");
		if (childTrans)
		{
			this.mHeadFrameTex = childTrans.GetComponent<UITexture>();
		}
		childTrans = transform.Find("Label_HonorRank");
		if (childTrans)
		{
			this.mSortRankLabel = childTrans.GetComponent<UILabel>();
		}
		childTrans = transform.Find("Honor");
		if (childTrans)
		{
			this.mHonorObj = childTrans.gameObject;
			this.mHonorLabel = childTrans.Find("Label_Honor").GetComponent<UILabel>();
		}
		childTrans = transform.Find("God");
		if (childTrans)
		{
			this.mGodObj = childTrans.gameObject;
			this.mGodLabel = childTrans.Find("Label_Honor").GetComponent<UILabel>();
		}
		childTrans = transform.Find("Desc/Win_Num");
		if (childTrans)
		{
			this.mWinTimeLabel = childTrans.GetComponent<UILabel>();
		}
		childTrans = transform.Find("Desc/Match_Num");
		if (childTrans)
		{
			this.mTotalTimeLabel = childTrans.GetComponent<UILabel>();
		}
		childTrans = transform.Find("Desc/Rank_Num");
		if (childTrans)
		{
			this.mTotalRankLabel = childTrans.GetComponent<UILabel>();
		}
		childTrans = transform.Find("Desc");
		if (childTrans)
		{
			this.mDescObj = childTrans.gameObject;
		}
		childTrans = transform.Find("Line");
		if (childTrans)
		{
			this.mLineObj = childTrans.gameObject;
		}
	}

	public PlayerHonorInfo honorInfo { get; private set; }

	public void ShowItemInfo(HonorItemParam param)
	{
		this.honorInfo = param.data;
		// The zero-padded rank becomes the object's name, so rank 7 gives "0007" and names compare
		// in rank order for ranks up to 9999.
		base.gameObject.name = this.honorInfo.SortRank.ToString("D4");
		this.ShowBaseInfo(this.honorInfo.PlayerID, this.honorInfo.ServerID, this.honorInfo.PlayerName, this.honorInfo.IconID, this.honorInfo.HeadFrameID, this.honorInfo.Honor, this.honorInfo.SortRank, param.type);
		// Total matches is derived as wins plus losses, so 12 wins and 8 losses show 20.
		this.ShowDetailInfo(this.honorInfo.WinTimes, this.honorInfo.WinTimes + this.honorInfo.LoseTimes, this.honorInfo.HonorRank);
	}

	public int charID { get; private set; }

	public int serverID { get; private set; }

	public void ShowBaseInfo(int charId, int serverId, string name, int iconId, int frameId, int honorValue, int sortRank, PlayerRankTypeDefine rankType)
	{
		this.SetBaseInfo(charId, serverId, name, iconId, frameId, honorValue, sortRank, rankType);
		// charID and serverID are stored after drawing, and RequestDetailInfo reads them when the
		// row is opened.
		this.charID = charId;
		this.serverID = serverId;
	}

	public void ShowDetailInfo(int winTime, int totalTime, int rank)
	{
		this.SetDetailInfo(winTime, totalTime, rank);
	}

	private void SetBaseInfo(int charId, int serverId, string name, int iconId, int frameId, int honorValue, int sortRank, PlayerRankTypeDefine rankType)
	{
		bool isLocalPlayer = false;
		// Only the local player's row shows the Bg object, and every other row hides it.
		if (charId == TSingleton<UserData>.GetInstance().charId)
		{
			isLocalPlayer = true;
		}
		this.SetBackground(isLocalPlayer);
		// An iconId of zero or less leaves whatever texture the icon already had.
		if (this.mIconTex && iconId > 0)
		{
			// The cached summoner icon is tried first. If it is absent, the .jpg is requested, and
			// the callback looks it up again the same way.
			Texture2D summonerIcon = UIManager.Instance.GetSummonerIcon(serverId, iconId.ToString());
			if (summonerIcon != null)
			{
				this.mIconTex.mainTexture = summonerIcon;
			}
			else
			{
				TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(serverId, iconId.ToString() + ".jpg", delegate(object a)
				{
					// The row may be destroyed before the callback fires, so the texture is
					// checked again before use.
					if (this.mIconTex)
					{
						Texture2D summonerIcon2 = UIManager.Instance.GetSummonerIcon(serverId, iconId.ToString());
						if (summonerIcon2)
						{
							this.mIconTex.mainTexture = summonerIcon2;
						}
					}
				});
			}
		}
		if (this.mHeadFrameTex)
		{
			this.mHeadFrameTex.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(frameId);
		}
		if (this.mSortRankLabel)
		{
			this.mSortRankLabel.text = sortRank.ToString();
			this.SetRankColor(this.mSortRankLabel, sortRank);
		}
		if (this.mNameLabel)
		{
			this.mNameLabel.text = name;
		}
		// Normal and God ranks use separate containers and lookups, with Normal mapping the value
		// to level data and God to god data. Any other rank type leaves both containers as they
		// were.
		if (rankType == PlayerRankTypeDefine.Normal)
		{
			this.mGodObj.SetActive(false);
			this.mHonorObj.SetActive(true);
			if (this.mHonorLabel)
			{
				this.mHonorLabel.text = honorValue.ToString();
			}
			this.SetHonorIcon(TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelDataByHonorValue(honorValue), rankType);
		}
		else if (rankType == PlayerRankTypeDefine.God)
		{
			this.mGodObj.SetActive(true);
			this.mHonorObj.SetActive(false);
			if (this.mGodLabel)
			{
				this.mGodLabel.text = honorValue.ToString();
			}
			this.SetHonorIcon(TSingleton<PlayerHonorDataManager>.GetInstance().GetGodDataByValue(honorValue), rankType);
		}
	}

	private void SetDetailInfo(int winTime, int totalTime, int rank)
	{
		if (this.mWinTimeLabel)
		{
			this.mWinTimeLabel.text = winTime.ToString();
		}
		if (this.mTotalTimeLabel)
		{
			this.mTotalTimeLabel.text = totalTime.ToString();
		}
		if (this.mTotalRankLabel)
		{
			string text = string.Empty;
			// A rank of zero or less is not shown as a number, and the text from UIHelper takes
			// its place.
			if (rank <= 0)
			{
				text = UIHelper.getString(115);
			}
			else
			{
				text = rank.ToString();
			}
			this.mTotalRankLabel.text = text;
		}
	}

	private void SetBackground(bool bSelf)
	{
		if (this.mBgObj)
		{
			NGUITools.SetActive(this.mBgObj, bSelf);
		}
	}

	private void SetRankColor(UILabel lb, int sortRank)
	{
		if (lb)
		{
			// Ranks 1 to 3 use mTopRankClr and higher ranks use mOtherRankClr, so rank 2 gets
			// white and rank 4 gets the grey. Zero or a negative rank leaves the label's colour
			// unchanged.
			if (sortRank > 0 && sortRank <= 3)
			{
				lb.color = this.mTopRankClr;
			}
			else if (sortRank > 3)
			{
				lb.color = this.mOtherRankClr;
			}
		}
	}

	private void SetHonorIcon(PlayerHonorData data, PlayerRankTypeDefine rankType)
	{
		// With no honor data, the previous honor info stays as it was.
		if (data == null)
		{
			return;
		}
		// HonorInfoManager is fetched lazily from this object and cached, and without one the
		// update is skipped.
		if (this.mHonorInfoMgr == null)
		{
			this.mHonorInfoMgr = base.GetComponent<HonorInfoManager>();
		}
		if (this.mHonorInfoMgr != null)
		{
			this.mHonorInfoMgr.UpdateHonorInfo(data, rankType);
		}
	}

	private void OnClick()
	{
		// The order matters: details are requested only when opening, this row's state is set,
		// other rows are then told to close, and the panel repositions last with the new heights.
		this.mIsOpen = !this.mIsOpen;
		if (this.mIsOpen)
		{
			this.RequestDetailInfo();
		}
		this.SetItemState(this.mIsOpen);
		// BroadcastMessage reaches every UpdateItemState under the parent, including this row's
		// own, so passing this gameObject lets each row tell whether it was the one clicked.
		// DontRequireReceiver keeps objects without the method from raising an error.
		base.transform.parent.BroadcastMessage("UpdateItemState", base.gameObject, SendMessageOptions.DontRequireReceiver);
		if (this.mHonorPanel)
		{
			this.mHonorPanel.Reposition();
		}
	}

	private void RequestDetailInfo()
	{
		// Details are requested only while the panel shows the Honor page, and only for players
		// other than the local one.
		if (this.mHonorPanel != null && this.mHonorPanel.currentHonorPage == HonorPanel.HonorPage.Honor)
		{
			int charId = this.charID;
			UserData userData = TSingleton<UserData>.GetInstance();
			if (charId != userData.charId)
			{
				FriendSystem.Instance.RequestFriendSpecificInfo(this.charID, this.serverID);
			}
		}
	}

	private void UpdateItemState(GameObject go)
	{
		// Only other rows that are open get closed, while the clicked row and already closed rows
		// are left alone.
		if (go != base.gameObject && this.mIsOpen)
		{
			this.mIsOpen = !this.mIsOpen;
			this.SetItemState(this.mIsOpen);
		}
	}

	private void SetItemState(bool bOpen)
	{
		// When open, the row shows the Desc block and hides the Line, and when closed it does the
		// reverse.
		NGUITools.SetActive(this.mDescObj, bOpen);
		NGUITools.SetActive(this.mLineObj, !bOpen);
		this.SetExtraHeight(bOpen);
	}

	private void SetExtraHeight(bool bActive)
	{
		if (this.mDynamicItem == null)
		{
			this.mDynamicItem = base.GetComponent<DynamicScrollItem>();
		}
		if (this.mDynamicItem != null)
		{
			if (bActive)
			{
				// The extra height is passed negated, so an extraHeight of 80 gives -80, while
				// closing calls Reset on the scroll item instead.
				this.mDynamicItem.SetExtraParam(this.mExtraHeight * -1f);
			}
			else
			{
				this.mDynamicItem.Reset();
			}
		}
	}

	/// <summary>
	/// This closes the row, but unlike OnClick it neither broadcasts to other rows nor repositions
	/// the panel.
	/// </summary>
	public void Reset()
	{
		this.mIsOpen = false;
		this.SetItemState(false);
	}

	public const int TOP_RANK = 3;

	/// <summary>
	/// This is set from XDataHonorItem in Awake. Without that component it stays zero, and opening
	/// then passes zero to SetExtraParam.
	/// </summary>
	private float mExtraHeight;

	private Color mTopRankClr = Color.white;

	private Color mOtherRankClr = new Color(0.48235294f, 0.48235294f, 0.48235294f);

	/// <summary>
	/// This is true while the row's detail block is shown. OnClick toggles it, and UpdateItemState
	/// and Reset clear it.
	/// </summary>
	private bool mIsOpen;

	private GameObject mHonorObj;

	private GameObject mGodObj;

	private GameObject mDescObj;

	private GameObject mLineObj;

	private UILabel mGodLabel;

	private GameObject mBgObj;

	private UITexture mIconTex;

	private UITexture mHeadFrameTex;

	private UILabel mSortRankLabel;

	private UILabel mNameLabel;

	private UILabel mHonorLabel;

	private UILabel mWinTimeLabel;

	private UILabel mTotalTimeLabel;

	private UILabel mTotalRankLabel;

	private HonorPanel mHonorPanel;

	private DynamicScrollItem mDynamicItem;

	private HonorInfoManager mHonorInfoMgr;
}
