/*
 * Shows the local player's name, honor and god scores, summoner icon and head frame, and swaps the
 * score widget when the player's rank tier changes. Awake copies serialized references from an
 * XDataPlayerInfoDisplay when one is attached, then finds the optional score children and
 * subscribes to user-data, UI-logic and head-frame events. Every data event ends in
 * _UpdateUserInfo, which reads all values fresh from the UserData singleton. OnDestroy removes the
 * same four subscriptions so the singletons keep no callbacks into a destroyed component.
 */
using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.RemoteScript;
using selneRo.Project.UIScript;
using xGameUtility;

public class PlayerInfoDisplay : MonoBehaviour {

	public UILabel lbPlayerName;
    public UITexture texPlayerIcon;
    public UITexture texHeadFrame;
    public GameObject objFrameEffect;

    private PlayerRankTypeDefine mCurrentRankType;
    private GameObject mGodObj;
    private GameObject mHonorObj;
    private UILabel mGodScoreLabel;
    private UILabel mHonorScoreLabel;
    private UILabel mScoreTitleLabel;
    public const string HonorCupName = "Trophy";
    public const string GodCupName = "God";
    public const string HonorFontName = "DFont13";
    public const string GodFontName  = "DFont15";

	/// <summary>
	/// The copy has to come before Init, because Init's first refresh reads the label and texture
	/// fields set here.
	/// </summary>
	void Awake()
	{
		var data = this.GetComponent<XDataPlayerInfoDisplay>();

        if (data != null)
		{
			this.enabled = data.enabled;
			this.lbPlayerName = data.lbPlayerName;
            this.texPlayerIcon = data.texPlayerIcon;
            this.texHeadFrame = data.texHeadFrame;
            this.objFrameEffect = data.objFrameEffect;
		}
		Init();
	}

	void Init()
	{
		InitComponent();
		InitEvent();

		// Fills the widgets once at startup instead of waiting for the first
		// USER_DATA_UPDATECHARINFO event.
		_UpdateUserInfo(null, null);
    }

    void InitComponent()
    {
        Transform rt = transform;
        // Each child is optional, and a missing one leaves its field null. ChangedRankInfo
        // checks for that.
        Transform subTrans = rt.Find(GodCupName);
        if(null!=subTrans)
        {
            mGodObj = subTrans.gameObject;
            mGodScoreLabel = subTrans.Find("God_Integral").GetComponent<UILabel>();
        }

        subTrans = rt.Find("Honor");
        if (null != subTrans)
        {
            mHonorObj = subTrans.gameObject;
            mHonorScoreLabel = subTrans.Find("Integral").GetComponent<UILabel>();
        }

        subTrans = rt.Find("Integral_Label");
        if (null != subTrans)
        {
            mScoreTitleLabel = subTrans.GetComponent<UILabel>();
        }
    }

    void InitEvent()
    {
        UserData.GetInstance().AddEventListener("USER_DATA_UPDATECHARINFO", _UpdateUserInfo);

        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Update_SummonerIcon_Result, _OnUpdateSummonerIconResult);
        UserData.GetInstance().ShapeFrameData.UsingHeadFrame.AddListener(_OnUsingHeadFrameChanged);

        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_User_Rank_Type,OnNotifyUserRankType);
    }

    void RemoveEvent()
    {
        UserData.GetInstance().ShapeFrameData.UsingHeadFrame.RemoveListener(_OnUsingHeadFrameChanged);
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Update_SummonerIcon_Result, _OnUpdateSummonerIconResult);

        UserData.GetInstance().RemoveEventListener("USER_DATA_UPDATECHARINFO", _UpdateUserInfo);

        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_User_Rank_Type, OnNotifyUserRankType);
    }

    void OnDestroy()
    {
        RemoveEvent();
    }

    /// <summary>
    /// Each widget is tested with UnityEngine.Object's bool conversion, so unassigned or destroyed
    /// widgets are skipped and the others are still filled.
    /// </summary>
    void _UpdateUserInfo(object sender, System.EventArgs param)
    {
       if (lbPlayerName)
        {
            lbPlayerName.text = string.Format("{0}", UserData.GetInstance().charName);
        }

        if(mHonorScoreLabel)
        {
            int honor = UserData.GetInstance().charHonorValue;
            mHonorScoreLabel.text = honor.ToString();
        }

        if (mGodScoreLabel)
        {
            int godScore = UserData.GetInstance().charGodValue;
            mGodScoreLabel.text = godScore.ToString();
        }

       if (texPlayerIcon)
        {
			// These locals are captured by the callback, so the icon it reads matches the ids of
			// this request even if UserData changes before the callback runs.
			int serverId = UserData.GetInstance().serverId;
			int charHead = UserData.GetInstance().charHead;
				            
            TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(serverId, UserData.GetInstance().charHead, (o) =>
            {
                // Checked again because the component may be gone by the time the icon load calls
                // back.
                if (texPlayerIcon)
                {
					// The two-argument overload is read after the callback, and its result is cast
					// to Texture.
					texPlayerIcon.mainTexture =(Texture)  TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(serverId, charHead);
                }
            });
        }
    }

    void _OnUpdateSummonerIconResult(object param)
    {
        _UpdateUserInfo(null, null);
    }

    /// <summary>
    /// Only the new frame id is used; the previous id is ignored.
    /// </summary>
    void _OnUsingHeadFrameChanged(int cur, int last)
    {
        ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param()
        {
            texHeadFrame = texHeadFrame,
            objEffectRoot = objFrameEffect,
        }, cur);
    }

    private void OnNotifyUserRankType(object param)
    {
        // Unboxing throws if the event carries any other type.
        PlayerRankTypeDefine rankType = (PlayerRankTypeDefine)param;
        // Applies the change only when the tier differs. Since mCurrentRankType starts at the
        // enum's default value, a first notification equal to that default changes nothing.
        if (mCurrentRankType != rankType)
        {
            ChangedRankInfo(rankType);
            mCurrentRankType = rankType;
        }
    }

    /// <summary>
    /// Outstanding shows the Honor group and the title string 1070. Legendary shows the God group
    /// and string 1069. Any other tier leaves the widgets as they are.
    /// </summary>
    private void ChangedRankInfo(PlayerRankTypeDefine type)
    {
        if(type==PlayerRankTypeDefine.Outstanding)
        {
            if (mGodObj) mGodObj.SetActive(false);
            if (mHonorObj) mHonorObj.SetActive(true);

            if (mScoreTitleLabel)
            {
                mScoreTitleLabel.text = UIStringHelper.GetUIStringInfo(1070);
            }
        }
        else if(type==PlayerRankTypeDefine.Legendary)
        {
            if (mGodObj) mGodObj.SetActive(true);
            if (mHonorObj) mHonorObj.SetActive(false);

            if (mScoreTitleLabel)
            {
                mScoreTitleLabel.text = UIStringHelper.GetUIStringInfo(1069);
            }
        }
    }
}
