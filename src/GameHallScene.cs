/*
 * Boots the game hall scene and starts login. Awake can load the data asset bundles first.
 * AwakeStart then creates the shared singletons once per process, registers two event listeners
 * and calls preGameStart. When no publish gate is known, preGameStart asks an HTTP endpoint for
 * the gate addresses. The asynchronous ResponseCallback registers those gates and raises
 * Http_GetPublishGateSuc, whose handler runs preGameStart again for the SDK and connection steps.
 * The callback reports its outcome only through mHttpState, which Update polls to show a retry
 * message box and post a CDN timing report, while FixedUpdate ticks the state machine, the game
 * manager and the UI event queue.
 */
using PlayerUIManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using selneRo;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameHallScript;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using xGameEngine.Audio;
using xGameUtility;
using LitJson;
using AbMgr;


/// <summary>
/// 游戏大厅场景启动类.
/// </summary>
public class GameHallScene : MonoBehaviour
{
    /// <summary>
    /// Set in AwakeStart. FixedUpdate, OnApplicationQuit and OnDestroy return early while it is
    /// null, so nothing ticks or is disposed before startup has finished, for example while the
    /// bundle load is still pending.
    /// </summary>
    private static GameHallScene mInstance;
    /// <summary>
    /// Hand-off between ResponseCallback, which writes Error or OK, and Update, which reacts once
    /// and puts the value back to None.
    /// </summary>
    private enum HTTPState
    {
        None = 0,
        Error,
        OK
    }
    private HTTPState mHttpState = HTTPState.None;    
    private bool m_Pinging;
    public static GameHallScene Instance
    {
        get
        {
            return mInstance;
        }
    }
    /// <summary>
    /// Completion callback for LoadDataResAb; the string argument is ignored and startup carries on
    /// in AwakeStart.
    /// </summary>
    void OnLoadDataResComplete(string str)
    {
        AwakeStart();
    }
    void Awake()
    {
        DevDebug.Log("GameHallScene:Awake");
        Application.targetFrameRate = 45;
        // Forced to true, so Awake takes the bundle branch and AwakeStart calls preGameStart
        // itself; Start only calls it when the flag has become false.
        FS.IS_AB = true;
        FS.IS_TEACHLOAD = true;
        DevDebug.Log("FS.IS_AB == " + FS.IS_AB);
        FS.IS_TEACHLOAD = true;
        // m_bInit is static, so the bundle load happens only on the first load of this scene in
        // the process; later loads go straight to AwakeStart.
        if (!m_bInit && FS.IS_AB)
        {
            // Returning here defers AwakeStart until OnLoadDataResComplete fires.
            AbResMgr.Instance().LoadDataResAb(OnLoadDataResComplete,false);
            return;
        }
        AwakeStart();
    }
    public void AwakeStart()
    {
        // The singleton setup in this block runs once per process; the per-instance setup after it
        // runs on every load of the scene.
        if (!m_bInit)
        {
            GameObject soundController = GameObject.FindGameObjectWithTag("SoundController");
            if (soundController)
            {
                soundController.AddComponent<AudioControllerDelegate>();
            }

            TSingleton<GameManager>.GetInstance().InitGame();
            TSingleton<GameStateManager>.GetInstance();

            UIManager.Instance.Init();
            TSingleton<UpdateListDataMgr>.GetInstance();
            TSingleton<ABDependenceDataMgr>.GetInstance();
            m_bInit = true;
        }
        mInstance = this;
        
        
        WeaponViewCamera.Create();
        TreasureViewCamera.Create();

        // ServerList_Change starts a new gate request, with the event parameter used as the URL;
        // Http_GetPublishGateSuc re-enters preGameStart. OnDestroy removes both, so each scene
        // instance holds exactly one subscription of each.
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.ServerList_Change, OnRequestPublicGate);
        UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.Http_GetPublishGateSuc, _OnHttpGetPublishGateSuc);
        LoginProcessor.Bind(this.gameObject);
        if (FS.IS_AB)
        {
            preGameStart();
        }
    }

    /// <summary>
    /// Runs in two passes. With no publish gate known, it only fires the HTTP gate request and
    /// returns; the success event brings control back here once gates are registered. On the second
    /// pass it wires the SDK callbacks. If the SDK is not initialised yet it starts SDK init, and
    /// gameStart follows from OnSDKInitFinished; otherwise it starts the game and connects at once.
    /// </summary>
    private void preGameStart()
    {
        if (null == TSingleton<ServerInfoManager>.GetInstance().GetPublisGate())
        {
            // Stored statically before the request because ResponseCallback compares it against
            // 1001 to decide whether to stop after gate1.
            m_sChannelType = ThirdPtfMgr.Instance.GetChannelType();
            ServerInfo publicinfo;
            TSingleton<ServerInfoManager>.GetInstance().GetServerInfo("Public", out publicinfo);
            // The Ip field of the "Public" server entry is used as the full request URL.
            OnRequestPublicGate(publicinfo.Ip);            
            return;
        }

        ThirdPtfMgr.Instance.OnSDKInitFinished = this.OnSDKInitFinished;
        ThirdPtfMgr.Instance.OnSDKLoginIn = this.OnSDKLoginIn;
        ThirdPtfMgr.Instance.OnSDKLoginOut = this.OnSDKLoginOut;

        if (!ThirdPtfMgr.Instance.IsInit)
        {
            ThirdPtfMgr.Instance.SDKInit();
        }
        else
        {
            // 判断是否已经登陆
            if (ThirdPtfMgr.Instance.IsSDKLoginIn)
            {
                ThirdPtfMgr.Instance.ShowToolBar(2, true);
            }
            gameStart();

            // 连接服务器
            if (!TSingleton<UserData>.GetInstance().UserLoginState)
            {
                if (null == TSingleton<RemoteManager>.GetInstance().gameSocket ||
                    !TSingleton<RemoteManager>.GetInstance().gameSocket.Isconnected())
                {
                    TSingleton<RemoteManager>.GetInstance().ConnectPublishServer();
                }
            }
            else
            {
                if (null == TSingleton<RemoteManager>.GetInstance().gameSocket ||
                    !TSingleton<RemoteManager>.GetInstance().gameSocket.Isconnected())
                {
                    TSingleton<RemoteManager>.GetInstance().ReConnectGameServer();
                }
            }
            
        }

        // The heartbeat interval is three times HEARTNEEDTIME; for example, 10 gives a
        // GetServerTime call every 30 seconds. Only the second pass reaches this line, because the
        // first pass returns early.
        StartCoroutine(SendHeart(TSingleton<RemoteManager>.GetInstance().HEARTNEEDTIME * 3));
    }



    /// <summary>
    /// Moves the state machine from None to Login or from Combat_End to ChooseElite and leaves any
    /// other state as it is; the login, broadcast and invite panels are shown in every case.
    /// </summary>
    private void gameStart()
    {
        // 显示登陆界面
        PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).Show();

        //播放文字广播
        if (TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.None)
        {            
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Login);
        }
        else if(TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.Combat_End)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.ChooseElite);
        }
        PlayerUIManager.UIManager.Instance.GetPanel<BroadcastPanel>(UIDefine.BroadcastPrefab).Show();
        PlayerUIManager.UIManager.Instance.GetPanel<InviteMessagePanel>(UIDefine.InviteMessagePrefab).Show();        
    }

    void Start()
    {
        DevDebug.Log("GameHallScene:Start");
        if (!FS.IS_AB)
        {
            preGameStart();
        }
    }


    private void StartGameOnFrameEnd()
    {
        StartCoroutine("_StartGameOnFrameEnd");
    }

    /// <summary>
    /// 等待帧结束后启动游戏
    /// </summary>
    IEnumerator _StartGameOnFrameEnd()
    {
        yield return new WaitForEndOfFrame();
        Destroy(this.gameObject.GetComponent<LoginProcessController>());
        LoginProcessor.Bind(this.gameObject);
        LoginProcessController.SetBackground(true);



        gameStart();
        // 连接服务器
        if (ThirdPtfMgr.Instance.GetChannelType() <= 1001)
        {
            if (null == TSingleton<RemoteManager>.GetInstance().gameSocket ||
                !TSingleton<RemoteManager>.GetInstance().gameSocket.Isconnected())
            {
                TSingleton<RemoteManager>.GetInstance().ConnectPublishServer();
            }
        }
    }

    /// <summary>
    /// Runs gameStart half a second after SDK init. Channels above 1001 get their publish-server
    /// connection from OnSDKLoginIn instead of from here.
    /// </summary>
    IEnumerator delayStartGame()
    {
        yield return new WaitForSeconds(0.5f);
        gameStart();
        // 连接服务器
        if (ThirdPtfMgr.Instance.GetChannelType() <= 1001)
        {
            if (null == TSingleton<RemoteManager>.GetInstance().gameSocket ||
                !TSingleton<RemoteManager>.GetInstance().gameSocket.Isconnected())
            {
                TSingleton<RemoteManager>.GetInstance().ConnectPublishServer();
            }
        }
    }

    void OnSDKInitFinished(string param)
    {
        this.StartCoroutine(delayStartGame());
    }

    void OnSDKLoginIn(string param)
    {
        Debug.Log("OnSDKLoginIn");
        TSingleton<RemoteManager>.GetInstance().ConnectPublishServer();
    }

    /// <summary>
    /// The user logout runs half a second after the SDK logout callback.
    /// </summary>
    IEnumerator delayLogOut()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log("UserLogOut");
        TSingleton<GameManager>.GetInstance().UserLogOut();
    }

    void OnSDKLoginOut(string param)
    {
        // 清理登陆数据
        Debug.Log("OnSDKLoginOut");
        this.StartCoroutine(delayLogOut());
    }

    /// <summary>
    /// Records the start time for the delay report and keeps the URL for the retry in
    /// OkHttpCallBack and for PostCDNState. It then issues an asynchronous GET whose result arrives
    /// in ResponseCallback.
    /// </summary>
    private void OnRequestPublicGate(System.Object param)
    {
        try
        {
            mHttpGetTime = Time.realtimeSinceStartup;
            mHttpUrl = param as string;
            HttpWebRequest requester = WebRequest.Create(mHttpUrl) as HttpWebRequest;
            requester.BeginGetResponse(new AsyncCallback(ResponseCallback), requester);
        }
        catch (WebException e)
        { Debug.Log(e.Message); }       
    }

    /// <summary>
    /// Static fields outlive scene reloads, so a later GameHallScene sees the earlier init flag,
    /// channel type and gate host.
    /// </summary>
    static bool m_bInit = false;
    static int m_sChannelType = 1;
    /// <summary>
    /// Set only for channels above 1001, from the gate1 host; _OnHttpGetPublishGateSuc passes it on
    /// to SetPhpIpPort.
    /// </summary>
    static string m_sRetIp = "";
    static string m_sRetPort = "";
    string mHttpUrl = string.Empty;
    float mHttpGetTime = 15;

    private void _OnHttpGetPublishGateSuc(System.Object param)
    {
        // Uses the gate1 host with the fixed port "80", not the gate's own port.
        ThirdPtfMgr.Instance.SetPhpIpPort(m_sRetIp, "80");
        Debug.Log("ThirdPtfMgr setPhpIpPort ip:" + m_sRetIp + " port:" + 80);
        preGameStart();
    }
    /// <summary>
    /// Runs on the BeginGetResponse callback thread, not Unity's main thread. Results therefore
    /// leave through mHttpState, read in Update, and through RaiseAsyncEvent, whose queue
    /// FixedUpdate drains.
    /// </summary>
    private void ResponseCallback(IAsyncResult ar)
    {
        try
        {
            HttpWebRequest request = ar.AsyncState as HttpWebRequest;
            if (null == request)
            {
                return;
            }

            HttpWebResponse response = request.EndGetResponse(ar) as HttpWebResponse;
            if (HttpStatusCode.OK != response.StatusCode)
            {
                response.Close();
                mHttpState = HTTPState.Error;
                return;
            }
            mHttpState = HTTPState.OK;
            Stream stream = response.GetResponseStream();
            // Any exception in reading or parsing, such as a missing field, falls to the catch
            // blocks below and sets Error.
            string streamJsonStr = new StreamReader(stream).ReadToEnd().ToString();
            JsonData jsonData = JsonMapper.ToObject(streamJsonStr);
            string gate1 = (string)jsonData["gate1"];
            string gate2 = (string)jsonData["gate2"];
            string gate3 = (string)jsonData["gate3"];

            // Each gate has the form host:port; "gameA:8001" gives host "gameA" and port 8001. A
            // value with no colon, with more than one colon, or with a non-numeric port is
            // skipped.
            string[] gateSplit = gate1.Split(':');
            int port = 0;
            if (gateSplit.Length == 2 && int.TryParse(gateSplit[1], out port))
            {                                
                Debug.Log("gate1" + gateSplit[1]);
                TSingleton<ServerInfoManager>.GetInstance().AddGate(gateSplit[0], port);
                // For channels above 1001, gate1 alone is used: it is saved and the success event
                // is raised at once, so gate2 and gate3 are never read. If gate1 fails to parse,
                // control falls through to the other gates.
                if (m_sChannelType > 1001)
                {
                    m_sRetIp =gateSplit[0];
                    m_sRetPort = port.ToString();
                    UIEventManager.Instance.RaiseAsyncEvent(UIEventDefine.NormalEvent.Http_GetPublishGateSuc, null);
                    return;
                }
            }
            gateSplit = gate2.Split(':');
            port = 0;
            if (gateSplit.Length == 2 && int.TryParse(gateSplit[1], out port))
            {
                Debug.Log("gate2" + gateSplit[1]);
                TSingleton<ServerInfoManager>.GetInstance().AddGate (gateSplit[0], port);
            }
            gateSplit = gate3.Split(':');
            port = 0;
            if (gateSplit.Length == 2 && int.TryParse(gateSplit[1], out port))
            {
                Debug.Log("gate3" + gateSplit[1]);
                TSingleton<ServerInfoManager>.GetInstance().AddGate(gateSplit[0], port);
            }
            // Channels up to 1001 go on through preGameStart on the main thread too (SDK hooks, SDK
            // init, then gameStart and the publish connect), now that the gates are known.
            if (ThirdPtfMgr.Instance.GetChannelType() <= 1001)
            {
                UIEventManager.Instance.RaiseAsyncEvent(UIEventDefine.NormalEvent.Http_GetPublishGateSuc, null);
            }
        }
        catch (WebException e)
        {
            Debug.Log(e.Message);
            mHttpState = HTTPState.Error;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            mHttpState = HTTPState.Error;
        }
    }

    /// <summary>
    /// The target view set before the scene load decides the next state. For Combat, it sets the
    /// player team and campaign map mode, switches to Combat_Loading and raises CombatReEnter; any
    /// other value leaves the state unchanged.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (LoadingLevelConfig.to_view == GameState.ChooseElite)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(LoadingLevelConfig.to_view);
        }
        else if (LoadingLevelConfig.to_view == GameState.Combat)
        {
            TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID = (int)MovableObjectCamp.Player;
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CAMPAIGN_NORMAL;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Combat_Loading);
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.CombatReEnter, null);
        }
        else if (LoadingLevelConfig.to_view == GameState.ComingActivityFive)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(LoadingLevelConfig.to_view);
        }
    }

    void FixedUpdate()
    {
        // Ticks at the fixed physics timestep rather than once per rendered frame.
        if (null == mInstance) return;
        TSingleton<GameStateManager>.GetInstance().Update();
        TSingleton<GameManager>.GetInstance().FixedUpdate();
        UIEventManager.Instance.Update(Time.time); //做Post操作
    }

    void OnClickExit()
    {
        Application.Quit();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            int channelType = ThirdPtfMgr.Instance.GetChannelType();
            // Channels up to 1001, and channels listed under "UseGameExit", get the in-game
            // confirmation whose OK quits the application; every other channel hands exit to the
            // SDK.
            if (channelType <= 1001 ||
                TSingleton<selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr.ChannelConfigDataMgr>.GetInstance().IsInDict("UseGameExit", channelType.ToString()))
            {
                UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(
                      UIHelper.getString(241), OnClickExit, MessageTipType.Default);
            }
            else
            {
                ThirdPtfMgr.Instance.ExitSDK();
            }

        }

        if (mHttpState == HTTPState.Error)
        {
            // Reset before acting, so each failure shows the message box and sends the report
            // once; the box's callback retries the same URL, and 15000 is sent as the delay value.
            mHttpState = HTTPState.None;
            MessageCallBackParam param = new MessageCallBackParam();
            param.message = UIHelper.getString(242);
            param.callback = OkHttpCallBack;
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.MessageBox, param);
            PostCDNState(15000);
        }
        if (mHttpState == HTTPState.OK)
        {
            mHttpState = HTTPState.None;
            // The elapsed time is measured when Update sees the flag. A request sent at 10.0 s and
            // noticed at 11.5 s gives 1500 ms and is reported; 800 ms is not.
            int delay = (int)((Time.realtimeSinceStartup - mHttpGetTime) * 1000);
            if (delay > 1000) 
            {
                PostCDNState(delay);
            }
        }
    }

    void OnApplicationQuit()
    {
        if (null == mInstance) return;
        // 工程中会有收尾工作，如：断开连接前发送消息...
        TSingleton<GameStateManager>.GetInstance().Dispose();
        TSingleton<GameManager>.GetInstance().Dispose();
    }
    void OnApplicationPause(bool paused)
    {
        if (null == mInstance) return;
    }

    void OnDestroy()
    {
        if (null == mInstance) return;
        // Removing the listeners keeps events from calling into this destroyed instance after the
        // scene unloads.
        TSingleton<GameHallManager>.GetInstance().Dispose();
        HeroPictureManager.Instance.ClearAll();
        DragPanelItemCreator.Instance.Dispose();
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.ServerList_Change, OnRequestPublicGate);
        UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.Http_GetPublishGateSuc, _OnHttpGetPublishGateSuc);
    }

    /// <summary>
    /// Loops until the coroutine's host stops it; each wake-up asks the server for the time as a
    /// heartbeat.
    /// </summary>
    IEnumerator SendHeart(float fTime)
    {
        while (true)
        {
            yield return new WaitForSeconds(fTime);
            TSingleton<RemoteManager>.GetInstance().GetServerTime();
        }
    }


    
    // 访问失败后重新请求
    private void OkHttpCallBack()
    {
        try
        {
            HttpWebRequest requester = WebRequest.Create(mHttpUrl) as HttpWebRequest;
            requester.BeginGetResponse(new AsyncCallback(ResponseCallback), requester);
        }
        catch (WebException e)
        { Debug.Log(e.Message); }
    }

    //向服务器报告CDN和网关查询情况，服务器会记录多种情况用于检查CDN服务质量
    void PostCDNState(int ms)
    {
        // The form carries a fixed game tag, the local time as text, the delay in milliseconds and
        // the gate URL; WaitForRequest only logs the outcome.
        string url = "psvc.publisher.example/apimob/cdncheck";
        System.DateTime currentTime = System.DateTime.Now;
        WWWForm form = new WWWForm();
        form.AddField("game", "FFF");
        form.AddField("time", currentTime.ToString());
        form.AddField("delay", ms);
        form.AddField("cdn", mHttpUrl);
        Debug.Log("PostCDNState:Delay = " + ms);
        WWW www = new WWW(url, form);        
        StartCoroutine(WaitForRequest(www));
    }
  

    IEnumerator WaitForRequest(WWW www) 
    {
        // Resumes once the request finishes; a null error means the post succeeded.
        yield return www;
        // check for errors
        if (www.error == null)
        {
            Debug.Log("Post: " + www.data);
        }
        else
        {
            Debug.Log("Post Error: " + www.error);
        }
    }
    
}
