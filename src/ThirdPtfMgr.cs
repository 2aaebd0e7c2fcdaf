using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.Project.UIScript;
using PlayerUIManager;

/// <summary>
/// Singleton bridge to the native platform SDK. Outgoing calls forward to ThirdPtf, and the SDK
/// calls back into the public methods that take one string, so their names must stay as they are.
/// </summary>
public class ThirdPtfMgr : MonoBehaviour
{
	public delegate void NotifyHandler(string text);

	enum eToolBarPlace
	{
		eToolBarAtTopLeft = 1,
		eToolBarAtTopRight = 2,
		eToolBarAtMiddleLeft = 3,
		eToolBarAtMiddleRight = 4,
		eToolBarAtBottomLeft = 5,
		eToolBarAtBottomRight = 6,
	}

    public NotifyHandler OnSDKInitFinished;                 /// the delegate for outer to know initialize finished
    public NotifyHandler OnSDKLoginIn;                      /// the delegate for outer to know login in sdk success
    public NotifyHandler OnSDKLoginOut;                     /// the delegate for outer to know login out sdk success
    public NotifyHandler OnSDKPurchaseFinished;             /// the delegate for outer to konw sdk purchase success
    public NotifyHandler OnWxSDKShareFinished;              /// the delagate for outer to known wx sdk share finished

    private string _userId = string.Empty;
    private string _sessionId = string.Empty;
    private bool _isInit;
    private bool _isSDKLoginIn;
    public bool bLoginFaceBook = false;


    /*----------------------------- login notice Window ------------------------*/
    public bool bShowLoginNotice = false;
    /*----------------------------- login notice Window ------------------------*/
    
    /*----------------------------- create role ------------------------*/
    public bool bCreateRole = false;
    /*----------------------------- create role ------------------------*/


	public static ThirdPtfMgr Instance;
    public static LoadingPanel warn_load;

    /// <summary>
    /// Only the first instance survives and lives across scene loads. Any later copy destroys its
    /// own GameObject at once, so its Start and callbacks never run.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    /***************** Set Response Function *********************/
    /// <summary>
    /// set the ip and port from ios, it's used to login you php server
    /// </summary>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    public void SetPhpIpPort(string ip, string port)
    {
        ThirdPtf.SetPhpIpPort(ip, port);
    }

    /// <summary>
    /// set the server ip ,it is get from you yourself php on ios 
    /// </summary>
    /// <returns></returns>
    public string GetLoginIp()
    {
        return ThirdPtf.GetLoginIp();
    }

    /// <summary>
    /// Gets the login port from the sdk
    /// </summary>
    /// <returns></returns>
    public string GetLoginPort()
    {
        return ThirdPtf.GetLoginPort();
    }

	public void SDKInit()
	{
        // The saved flag is set to "ok" on a social login and to "no" on logout. A missing key
        // gives an empty string, which counts as not logged in.
        string fblogin = PlayerPrefs.GetString("fblogin");
        if (fblogin != null && fblogin == "ok")
        {
            bLoginFaceBook = true;
        }
        ThirdPtf.SDKInit();
    }

    /// <summary>
    /// show login window
    /// </summary>
    public void ShowLoginView()
    {
		// Calls made before SDKInitFinished are only logged and dropped, not queued.
		if (_isInit)
		{
			ThirdPtf.ShowLoginView();
		}
		else
		{
			Debug.Log("ShowLoginView error not init");
		}
    }

    /// <summary>
    /// Sets the orientation always vertical or always horizontal
    /// </summary>
    /// <param name="isAuto">true is auto rotation, false is not</param>
    public void SetAutoRotation(bool isAuto)
    {
		ThirdPtf.SetAutoRotation(isAuto);
    }

	public void ShowToolBar(int place = (int)eToolBarPlace.eToolBarAtTopRight, bool isUseOld = true)
	{
		ThirdPtf.ShowToolBar(place, isUseOld);
	}

	public void HideToolBar()
	{
		ThirdPtf.HideToolBar();
	}

    public int GetChannelType()
    {
        return ThirdPtf.GetChannelType();
    }

    /// <summary>
    /// Show the help page
    /// </summary>
    public void ShowHelp()
    {
        ThirdPtf.ShowHelp();
    }

	/// <summary>
	/// report some role infomation to sdk that has been login in
	/// </summary>
	/// <param name="dataType"></param>
	/// <param name="data"></param>
	public void SubmitExtendData(string dataType, string data)
	{
		ThirdPtf.SubmitExtendData(dataType, data);
	}

    /***************** Get Attribute *********************/
    /// <summary>
    /// the 3rd certificate user id
    /// </summary>
    public string UserId
    {
        set
        {
            _userId = value;
        }
        get
        {
            return _userId;
        }
    }

    /// <summary>
    /// the 3rd certificate session id
    /// </summary>
    public string SessionId
    {
        get
        {
            return _sessionId;
        }
    }

    public bool IsInit
    {
        get
        {
            return _isInit;
        }
    }

    public bool IsSDKLoginIn
    {
        get
        {
            // Channel types up to 1001 always report as logged in, whatever the callback state is.
            if (GetChannelType() <= 1001)
            {
                return true;
            }

            return _isSDKLoginIn;
        }
        set
        {
            _isSDKLoginIn = value;
        }
    }
    /***************** Set Attribute *********************/

    /// <summary>
    /// logout the sdk account
    /// </summary>
    public void LogOut()
    {
		ThirdPtf.LogOut();
    }

    /// <summary>
    /// sdk purchase for some feature
    /// </summary>
    /// <param name="data">the purchase data format is json</param>
    public void Purchase(string data)
    {
		ThirdPtf.Purchase(data);
    }

    /// <summary>
    /// send a image to wx friend or wx publish moments
    /// </summary>
    /// <param name="name">the name of image</param>
    /// <param name="text">the description of image</param>
    /// <param name="imgPath">the image file path</param>
    public void SendImgToWx(string name, string text, string imgPath)
    {
        ThirdPtf.SendImgToWx(name, text, imgPath);
    }

    public void ExitSDK()
    {
		ThirdPtf.exitSDK();
    }

    /*
     * Notice : 
     * gameobject is created by native,
     * all the operations about gameobejct
     * should invoke in the main thread
     */

    /// <summary>
    /// a callback when sdk  init successful call
    /// </summary>
    /// <param name="param"></param>
    public void SDKInitFinished(string param)
    {
            // This sets the init flag first so that the ShowLoginView call just below passes its
            // check. Channels listed under "NoShowLoginAfterInitFinished" skip the automatic login
            // window.
            _isInit = true;
            int pt = Instance.GetChannelType();
            if (!TSingleton<ChannelConfigDataMgr>.GetInstance().IsInDict("NoShowLoginAfterInitFinished", pt.ToString()))
            {
                ShowLoginView();
            }
            SetAutoRotation(false);
            if (OnSDKInitFinished != null)
            {
                OnSDKInitFinished(null);
            }
    }

    /// <summary>
    /// a callback when for sdk login in suceeful
    /// </summary>
    /// <param name="param">userid</param>
    public void SDKLoginIn(string param)
    {
        // The param is expected as "userId,sessionId". For example, "42,abc" gives user "42" and
        // session "abc". With no comma, IndexOf returns -1 and Substring throws.
        if (param != null)
        {
            int index = param.IndexOf(',');
            _userId = param.Substring(0, index);
            _sessionId = param.Substring(index + 1);

            // The login ip and port are copied into ServerInfoManager only for channel types 1101
            // and above, or exactly 1009.
            if (GetChannelType() >= 1101 || GetChannelType() == 1009)
            {
                Debug.Log("Php login suc ret ip:" + GetLoginIp() + "port:" + GetLoginPort());
                TSingleton<ServerInfoManager>.GetInstance().PhpRetIp = GetLoginIp();
                TSingleton<ServerInfoManager>.GetInstance().PhpRetPort = GetLoginPort();
            }
			ShowToolBar();
            _isSDKLoginIn = true;
            if (OnSDKLoginIn != null)
            {
                OnSDKLoginIn(null);
            }
        }
       
        // The GameCenter component is recreated on every login callback, even when param is null.
        // The old one is destroyed so that only one new component is added.
        GameCenter gameCenter = gameObject.GetComponent<GameCenter>();
        if (gameCenter != null)
        {
            DestroyObject(gameCenter);
        }
        gameObject.AddComponent<GameCenter>();
        
    }

    /// <summary>
    /// a callback when for sdk login out
    /// </summary>
    /// <param name="param"></param>
    public void SDKLoginOut(string param)
    {
        _isSDKLoginIn = false;
        if (OnSDKLoginOut != null)
        {
            OnSDKLoginOut(null);
        }
    }

    /// <summary>
    /// a callback when for sdk purchase suceessful
    /// </summary>
    /// <param name="param"></param>
    public void SDKPurchaseFinished(string param)
    {
        if (OnSDKPurchaseFinished != null)
        {
            OnSDKPurchaseFinished(null);
        }
    }

    public void OnWxShareResult(string param)
    {
        Debug.Log("ThirdPtfMgr OnWxShareResult");
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UI_FINISHED_SHARE, null);
        if (OnWxSDKShareFinished != null)
        {
            OnWxSDKShareFinished(null);
        }
    }

    public void FBInviteComplete(string param)
    {
        Debug.Log("ThirdPtfMgr FBInviteComplete");
    }

    public void FBLoginOutComplete(string param)
    {
        // "hide_warn" is a special param that only closes the warning box. It leaves the login
        // flag and the saved setting unchanged.
        if (param == "hide_warn")
        {
            /*---- Hide Warning Box -----*/
            if (UIManager.Instance.GetPanel<WarningPanel>(UIDefine.WarningPanelPrefab) != null)
            {
                UIManager.Instance.GetPanel<WarningPanel>(UIDefine.WarningPanelPrefab).Hide();
            }
            return;
        }
        Debug.Log("ThirdPtfMgr FBLoginOutComplete");
        bLoginFaceBook = false;

        PlayerPrefs.SetString("fblogin", "no");

        // This panel is looked up under the LoadingPanelPrb key. The refresh happens only while
        // the login notice is shown.
        if (bShowLoginNotice && UIManager.Instance.GetPanel<LoginNoticePanel>(UIDefine.LoadingPanelPrb) != null)
        {
            UIManager.Instance.GetPanel<LoginNoticePanel>(UIDefine.LoadingPanelPrb).ResetFbButton();
        }
    }

    public void  FBLoginInComplete(string param)
    {
        Debug.Log("ThirdPtfMgr FBLoginInComplete");
        bLoginFaceBook = true;

        PlayerPrefs.SetString("fblogin", "ok");      

        if (bShowLoginNotice && UIManager.Instance.GetPanel<LoginNoticePanel>(UIDefine.LoadingPanelPrb) != null)
        {
            UIManager.Instance.GetPanel<LoginNoticePanel>(UIDefine.LoadingPanelPrb).ResetFbButton();
        }

        // The bind-account award is requested on every login completion.
        xGameUtility.TSingleton<CharInfoSystem>.GetInstance().RequestBindAccountAward();
    }

    public void FBGetInvitedFriendListComplete(string param)
    {
        Debug.Log("ThirdPtfMgr FBGetInvitedFriendListComplete:" + param);
    }

    public void FBGetPlayedFriendListComplete(string param)
    {
        Debug.Log("ThirdPtfMgr FBGetPlayedFriendListComplete:" + param);
    }

    public void EventNotifyCreateChar(string accountid, string accountname, string serverid)
    {
        ThirdPtf.EventNotifyCreateChar(accountid, accountname, serverid);
    }

    public void EventNotifyLoginChar(string accountid, string accountname, string serverid, string levelid)
    {
        ThirdPtf.EventNotifyLoginChar(accountid, accountname, serverid, levelid);
    }

    public void EventNotifyLogoutChar(string accountid)
    {
        ThirdPtf.EventNotifyLogoutChar(accountid);
    }

    public void EventNotifyLevelUpChar(string accountid, string level)
    {
        ThirdPtf.EventNotifyLevelUpChar(accountid, level);
    }
}
