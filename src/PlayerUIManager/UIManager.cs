/*
 * Routes UI and network events to panels, login requests and game-state changes for the client.
 * The singleton's constructor subscribes private handlers to UILogicManager, UIEventManager,
 * RemoteDataMgr and GameStoreStrategy, so the rest of the class runs when those sources raise
 * events. Panels are cached in one dictionary keyed by the panel component's full type name:
 * GetPanel returns the cached one or instantiates its prefab under the NGUI anchor. Login and
 * combat handlers build request structs from UserData, Device and ThirdPtfMgr and send them back
 * out as UILogicManager events. Logout clears the cache, so later GetPanel calls load fresh
 * prefabs.
 */
#region using

using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.RemoteScript;
using selneRo.RemoteScript.DataMgr;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using System.Text;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using static selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.LoginGameServerSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RankRev;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using static selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend.LoginCombatServerSend;
using AbMgr;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.UIDataManager;
using System.IO;
#endregion

namespace PlayerUIManager
{
    public class UIManager
    {
        /// <summary>
        /// Cache of live panels, keyed by the type's full name (namespace included), as produced by
        /// Type.ToString in LoadPanel and GetPanel.
        /// </summary>
        private Dictionary<string, NGUIBasePanel> _panelDicts;

        /// <summary>
        /// Runs when the static _instance field is initialised, so every handler below is
        /// registered once for the singleton; building a second UIManager with this public
        /// constructor would subscribe each handler again.
        /// </summary>
        public UIManager()
        {
            _panelDicts = new Dictionary<string, NGUIBasePanel>();

            _isAddLoginListener = false;

            //add local ui event			
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventChagneState, _OnRequireChangeState);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventSocketConnectSuccess, _OnConnectSuccess);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventSocketConnectGSSuccess, _OnConnectGSSuccess);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventConnectToServer, _OnConnectToServer);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyMessage, _OnNotifyMessage);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyMessageCallBack, _OnNotifyMessageCallBack);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyServerMessage, _OnNotifyServerMessage);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifySelectHeroSuccess, _OnSelectHeroSuccess);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyPlayerStatus, _OnNotifyPlayerStatus);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyCreatPlayerResult, _OnNotifyCreatPlayerResult);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNofityGetRandAccount, _OnNotifyGetRandAccount);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNofityServerInfoMsg, _OnNotifyServerInfoMsg);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventGetRankRewardAck, _OnGetRankRewardAck);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventAddLog, AddLog);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNofityUpdateSummonerIconResult, _OnUpdateSummonerIconResult);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventResponseInviteRes, _OnResponseInviteResult);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventConnectToCombatServer, _OnConnectCombatServer);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventCombatSocketConnectSuccess, _OnConnectCombatSuccess);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyUserLogout, _OnNotifyUserLogout);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNofitySocketDisconnect, _OnNotifySocketDisconnect);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventRequestCombatRes, _OnNotifyRequestCombatResult);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyServerCloseInfo, _OnNotifyServerCloseInfo);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyQuickJumpCharge, _OnNotifyQuickJumpCharge);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyLoginOut, _OnNotifyLoginOut);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EventNotifyGotoAppStar, _OnNotifyGoToAppStar);
            // add remote ui event
            RemoteDataMgr.GetInstance().CurrentSelectServerIndex.AddListener(_OnSelectServerIndexChanged);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.Http_Download_Success, _OnHttpDownloadSuccess);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.Http_DownloadAb_Success, _OnHttpDownloadAbSuccess);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.Http_DownloadNetError, _OnHttpDownloadAbError);
            GameStoreStrategy.AddBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
        }

        #region singleton

        /// <summary>
        /// Created during static initialisation, so the first use of Instance already finds all
        /// event listeners in place.
        /// </summary>
        private static UIManager _instance = new UIManager();
        //SDK登陆回调标记
        private static bool _isAddLoginListener = false;

        public static UIManager Instance
        {
            get { return _instance; }
        }

        #endregion

        public void Init()
        {

        }

        /// <summary>
        /// Returns null when the "UI Root (2D)" object or the prefab is missing. The clone is
        /// renamed after its panel type and added to the cache, so later GetPanel&lt;T&gt; calls
        /// for that type reuse it.
        /// </summary>
        public NGUIBasePanel LoadPanel(string panelRes)
        {
            GameObject uiroot = GameObject.Find("UI Root (2D)");
            if (uiroot != null)
            {
                GameObject prefab = FS.LoadUI(panelRes);

                if (prefab == null)
                {
                    return null;
                }

                Transform tf = Transform.Instantiate(prefab.transform) as Transform;
                // Position and scale are read before reparenting and then written back as local
                // values, because setting Transform.parent keeps the world position; the prefab's
                // own values end up relative to Camera/Anchor.
                Vector3 pos = tf.position;
                Vector3 scale = tf.localScale;
                tf.parent = uiroot.transform.Find("Camera/Anchor");
                tf.localScale = scale;
                tf.localPosition = pos;

                NGUIBasePanel panel = tf.GetComponent<NGUIBasePanel>();
                String name = panel.GetType().ToString();
                tf.gameObject.name = name;   // fix bug of  find same name panel
                AddPanel(name, panel);

                return panel;
            }
            else
                Debug.Log("can not find ui root");

            return null;
        }

        /// <summary>
        /// Same instantiation as LoadPanel, but the panel is not added to _panelDicts. GetPanel,
        /// RemovePanel and _ClearAllPanel never see it, so the caller owns the returned object.
        /// </summary>
        public NGUIBasePanel LoadPanel1(string panelRes)
        {
            GameObject uiroot = GameObject.Find("UI Root (2D)");
            if (uiroot != null)
            {
                GameObject prefab = FS.LoadUI(panelRes);

                if (prefab == null)
                {
                    return null;
                }

                Transform tf = Transform.Instantiate(prefab.transform) as Transform;
                Vector3 pos = tf.position;
                Vector3 scale = tf.localScale;
                tf.parent = uiroot.transform.Find("Camera/Anchor");
                tf.localScale = scale;
                tf.localPosition = pos;

                NGUIBasePanel panel = tf.GetComponent<NGUIBasePanel>();
                String name = panel.GetType().ToString();
                tf.gameObject.name = name;   // fix bug of  find same name panel

                return panel;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The cache key comes from T, and panelName is only the prefab path used when nothing is
        /// cached. A cache hit needs the prefab's NGUIBasePanel component to be exactly T. If the
        /// component is a subclass, LoadPanel stores it under the subclass name, and every call for
        /// T loads another copy.
        /// </summary>
        public T GetPanel<T>(string panelName) where T : NGUIBasePanel
        {
            String type_name = typeof(T).ToString();

            // check is has this panel
            if (_panelDicts.ContainsKey(type_name))
            {
                return _panelDicts[type_name] as T;
            }
            else
                return LoadPanel(panelName) as T;
        }

        /// <summary>
        /// Lookup only, returning null when no T is cached. Handlers call this before hiding a
        /// LoadingPanel so they never load a prefab just to hide it.
        /// </summary>
        public T GetPanelWithType<T>() where T : NGUIBasePanel
        {
            string type_name = typeof(T).ToString();

            //检测是否包含
            if (_panelDicts.ContainsKey(type_name))
            {
                return _panelDicts[type_name] as T;
            }
            else
                return default(T);
        }

        /// <summary>
        /// Replaces any entry already under panelName without destroying that entry's GameObject.
        /// </summary>
        public void AddPanel(string panelName, NGUIBasePanel panel)
        {
            _panelDicts[panelName] = panel;
        }

        /// <summary>
        /// Destroys the panel's GameObject before dropping the entry, and returns false when
        /// nothing is cached under that name.
        /// </summary>
        public bool RemovePanel(string panelName)
        {
            if (_panelDicts.ContainsKey(panelName))
            {

                GameObject.DestroyObject(_panelDicts[panelName].gameObject);
                return _panelDicts.Remove(panelName);
            }
            else
                return false;
        }

        /// <summary>
        /// Forwards the info only when an entry with the key "GMPanel" exists. The key that
        /// GetPanel&lt;GMPanel&gt; looks up is the full type name, and the "GamePanel" path is used
        /// only if that lookup misses.
        /// </summary>
        public void AddLog(object info)
        {
            if (_panelDicts.ContainsKey("GMPanel"))
            {
                GetPanel<GMPanel>("GamePanel").AddLog(info);
            }
        }
        /// <summary>
        /// Unity's bool conversion on pair.Value skips panels whose objects were already destroyed
        /// elsewhere. The dictionary is cleared afterwards, outside the loop, because removing
        /// entries while enumerating would throw.
        /// </summary>
        private void _ClearAllPanel()
        {
            foreach (KeyValuePair<string, NGUIBasePanel> pair in _panelDicts)
            {
                if (pair.Value)
                {
                    GameObject.Destroy(pair.Value.gameObject);
                }
            }
            _panelDicts.Clear();
        }

        /// <summary>
        /// A param that cannot be unboxed to GameState is logged and ignored, leaving the current
        /// state unchanged.
        /// </summary>
        private void _OnRequireChangeState(object param)
        {
            GameState state = GameState.STATE_NULL;
            try
            {
                state = (GameState)param;
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex);
                return;
            }
            GameStateManager.GetInstance().ChangeState(state);
        }

        private void _OnSelectServerIndexChanged(int index, int last)
        {
        }

        private void _OnServerListUpdate(int Count)
        {
        }

        /// <summary>
        /// Raised once the socket connects, this starts the login flow chosen by channel type in
        /// GameLogin.
        /// </summary>
        private void _OnConnectSuccess(object param)
        {
            GameLogin();
        }

        /// <summary>
        /// Chooses one login path by the channel type from ThirdPtfMgr, testing the conditions in
        /// order: channel ≤ 1000, then the reconnect flag, then 1001, then 1102, then every other
        /// channel. Because the reconnect flag is tested before the 1001 and 1102 cases, any
        /// channel above 1000 that is reconnecting takes the second path. For example, channel 1102
        /// with BReConnected true raises EventLoginGSReConnect and never opens LoginRegMgr_LY.
        /// </summary>
        public void GameLogin()
        {
            int sdkLogin = ThirdPtfMgr.Instance.GetChannelType();
            if (sdkLogin <= 1000)
            {
                string username = PlayerPrefs.GetString(GlobalDefine.GAME_USER_NAME_STRING, string.Empty);
                stLoginParam loginparam = new stLoginParam();
                loginparam = new stLoginParam();

                // On desktop and in the editor, TestUserName.UserName replaces the stored name
                // unless UseDefault is set. Mobile players always send the name saved in
                // PlayerPrefs.
                if (UnityEngine.Application.platform != RuntimePlatform.Android && UnityEngine.Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    loginparam.strName = !TestUserName.UseDefault ? TestUserName.UserName : username;
                }
                else
                {
                    loginparam.strName = username;
                }
                loginparam.strPsw = string.Empty;
                // serverIndex is -1 on this path. The reconnect path below puts the channel type
                // there instead.
                loginparam.serverIndex = -1;
                loginparam.strVersion = Device.getVersion();

                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EventLoginGSReConnect, loginparam);
            }
            else if (RemoteManager.GetInstance().BReConnected)
            {
                // Reconnect path for channels above 1000. It resends the stored user name with an
                // empty password, as EventLoginGSReConnect.
                string username = PlayerPrefs.GetString(GlobalDefine.GAME_USER_NAME_STRING, string.Empty);
                stLoginParam loginparam = new stLoginParam();
                loginparam = new stLoginParam();
                Debug.Log("send" + username);                
                loginparam.serverIndex = ThirdPtfMgr.Instance.GetChannelType();
                loginparam.strName = username;
                loginparam.strPsw = string.Empty;
                loginparam.strVersion = Device.getVersion();
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EventLoginGSReConnect, loginparam);
            }
            else if (sdkLogin == 1001)
            {
                Debug.Log("GameLogin LY");

                // Returns without any UI when a name is stored under the "UserName" key and the
                // GameManager logout flag is false. The login panel opens only when no name is
                // stored or the user has logged out.
                string userName = PlayerPrefs.GetString("UserName", string.Empty);
                if (userName != string.Empty && !GameManager.GetInstance().IsLogOut)
                {
                    return;
                }
                Debug.Log("Show LoginPanel");
                GetPanel<LoginPanel>(UIDefine.LoginPrefab).Show();
            }
            else if(sdkLogin == 1102)
            {
                // The completion listener is attached on the first login or when no LoginRegMgr_LY
                // panel is cached, which happens after _ClearAllPanel on logout. The result comes
                // back through _OnNotifyLoginChannelSuccess.
                if (!_isAddLoginListener || this.GetPanelWithType<LoginRegMgr_LY>()==null)
                {
                    GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).AddEventListener(LoginRegMgr_LY.LRMgrEvent.LRMgrEvent_LoginChannelFinished, _OnNotifyLoginChannelSuccess);
                    _isAddLoginListener = true;
                }
                Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).Login_Channel(ThirdPtfMgr.Instance.GetChannelType(), ThirdPtfMgr.Instance.SessionId);
            }
            else
            {
                // Remaining SDK channels log in directly with the SDK user id as name and the
                // session id as password, and the channel type as serverIndex.
                stLoginParam loginparam = new stLoginParam();
                loginparam.strName = ThirdPtfMgr.Instance.UserId;
                loginparam.strPsw = ThirdPtfMgr.Instance.SessionId;
                loginparam.serverIndex = sdkLogin;
                loginparam.strVersion = Device.getVersion();
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EventLogin, loginparam);
            }
        }

        private void _OnNotifyGetRandAccount(object param)
        {
        }

        private void _OnConnectToServer(object param)
        {
            GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowState(UIHelper.getString(232));
        }

        /// <summary>
        /// Builds the game-server login packet from UserData and Device values and raises it as
        /// EventNotifyLoginGSData. RemoteManager.ReSendMessage is called only after that event is
        /// raised.
        /// </summary>
        private void _OnConnectGSSuccess(object param)
        {
            //发送登录游戏请求包
            LoginGameServerData sendData = new LoginGameServerData();

            sendData.accountId = UserData.GetInstance().accountId;
            sendData.sign = UserData.GetInstance().sign;
            sendData.bback = 0;
            sendData.networkType = (byte)Device.GetNetworkState();
            sendData.version = Device.getVersion();
            sendData.deviceId = Device.getIDFA();

            // A device token is read only on iPhone; all other platforms send an empty string.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                sendData.deviceToken = SysServer.GetDeviceToken();
            }
            else
            {
                sendData.deviceToken = String.Empty;
            }

            // resVer is the fixed 60000 unless asset bundles are in use and the state is
            // STATE_GAMEHALL. In that case it is the current update-list version cast to ushort,
            // which keeps only the low 16 bits of values above 65535.
            if (!xGameUtility.FS.IS_AB)
            {
                sendData.resVer = 60000;
            }
            else
            {
                
                if (GameStateManager.GetInstance().CurrentState != GameState.STATE_GAMEHALL)
                {
                    sendData.resVer = 60000;
                }
                else
                {
                    sendData.resVer = (ushort)ABDependenceDataMgr.GetInstance().CurUpdateListVer;
                }             
            }

            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EventNotifyLoginGSData, sendData);
            RemoteManager.GetInstance().ReSendMessage();
        }

        /// <summary>
        /// This handler and the two below use `as` casts, so a param of the wrong type or null is
        /// ignored without showing anything.
        /// </summary>
        private void _OnNotifyMessage(object param)
        {
            string message = param as string;
            if (message == null) return;

            GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(message, MessageTipType.Default);
        }

        private void _OnNotifyMessageCallBack(object param)
        {
            MessageCallBackParam callBackParam = param as MessageCallBackParam;
            if (callBackParam == null) return;

            GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(callBackParam.message, callBackParam.callback, MessageTipType.Default);
        }

        private void _OnNotifyServerMessage(object param)
        {
            ErrorData serverErrorData = param as ErrorData;
            if (serverErrorData == null) return;

            GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(serverErrorData.ErrorDesc, MessageTipType.Default);
        }

        private void _OnSelectHeroSuccess(object param)
        {
        }

        private void _OnNotifyBuyItemResult(int iItemID, ErrorData mError, int count)
        {
            if (mError == null) return;

        }

        /// <summary>
        /// The param must be a boxed int, or the unboxing throws. Mask 62 is 2|4|8|16|32. The first
        /// block runs only when none of those bits are set, for example status 0, 1 or 64. Each
        /// later test is independent, so status 34 (32|2) calls ShowState twice, first with string
        /// 234 and then with 235.
        /// </summary>
        private void _OnNotifyPlayerStatus(object param)
        {

            int playerStatus = (int)param;

            if (((playerStatus & 62) == 0))
            {
                GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowState(UIHelper.getString(233));

                // Checking the cache first keeps the Hide call from instantiating a LoadingPanel
                // that was never shown.
                if (GetPanelWithType<LoadingPanel>() != null)
                {
                    GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
                }
            }

            if ((playerStatus & 2) == 2)
            {
                GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowState(UIHelper.getString(234));
            }

            if ((playerStatus & 32) == 32)
            {
                GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowState(UIHelper.getString(235));
            }

            if ((playerStatus & 8) == 8)
            {
                GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowState(UIHelper.getString(236));
            }

            if ((playerStatus & 16) == 16)
            {
                GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowState(UIHelper.getString(237));
            }

        }

        /// <summary>
        /// A null param shows string 238 on ServerInfoPanel. A non-null ErrorData shows its
        /// description on CreateMasterPanel, and any other type is ignored.
        /// </summary>
        private void _OnNotifyCreatPlayerResult(object param)
        {
            if (object.Equals(null, param))
            {
                GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowState(UIHelper.getString(238));
            }
            else
            {
                ErrorData serverErrorData = param as ErrorData;
                if (serverErrorData == null) return;
                // The empty resource path is used only when no CreateMasterPanel is cached.
                GetPanel<CreateMasterPanel>(String.Empty).ShowMessage(serverErrorData.ErrorDesc);
            }
        }

        /// <summary>
        /// Always shows the text with ShowDelay. In addition, when the text contains localized
        /// string 239 and the channel is 1101, it submits role data as
        /// "charId|charName|honor|1test" to the third-party platform.
        /// </summary>
        private void _OnNotifyServerInfoMsg(object param)
        {
            string desc = param as string;
            if (desc == null) return;

            GetPanel<ServerInfoPanel>(UIDefine.ServerInfoPrefab).ShowDelay(desc);

            if (desc.Contains(UIHelper.getString(239)) && ThirdPtfMgr.Instance.GetChannelType() == 1101)
            {
                ThirdPtfMgr.Instance.SubmitExtendData("loginGameRole", UserData.GetInstance().charId + "|" + UserData.GetInstance().charName + "|" + UserData.GetInstance().charHonorValue.ToString() + "|1test");
            }
        }

        /// <summary>
        /// The param must be a boxed int. Icon id 0 is ignored. Any other id is stored with
        /// setCharHead, and only ids above 10000 also copy the platform photo into local storage.
        /// For example, serverId 3 and icon 10025 give persistentDataPath/3_10025.jpg.
        /// </summary>
        private void _OnUpdateSummonerIconResult(object param)
        {
            int iconID = (int)param;
            Debug.Log("_OnUpdateSummonerIconResult iconId:" + iconID);
            if (iconID != 0)
            {
                UserData.GetInstance().setCharHead(iconID);
                if (iconID > 10000)
                {
                    Debug.Log("_OnUpdateSummonerIconResult charHead:" + UserData.GetInstance().charHead);
                    string headImgName = iconID.ToString() + ".jpg";
                    Debug.Log("_OnUpdateSummonerIconResult:" + headImgName);
                    int serverId = UserData.GetInstance().serverId;
                    string PhotoPath = SysServer.GetPhotoImgPath();
                    string strPlayerHeadJpg = serverId.ToString() + "_" + headImgName;

                    string headPath = Application.persistentDataPath + "/" + strPlayerHeadJpg;

                    if (File.Exists(PhotoPath))
                    {
                        // The old copy is deleted first because File.Copy without the overwrite
                        // flag throws when the destination exists. The icon event fires only when
                        // the source photo exists.
                        if (File.Exists(headPath))
                        {
                            File.Delete(headPath);
                        }
                        File.Copy(PhotoPath, headPath);

                        UIEventManager.Instance.ProcessSummoneryIcon(headPath);
                    }
                }
            }
        }

        /// <summary>
        /// 返回邀请ack回调
        /// </summary>
        /// <param name="param"></param>
        private void _OnResponseInviteResult(object param)
        {
            // The team-room switch happens only for a response code of 1 when the responding
            // friend id equals this player's own charId.
            int responseRes = (int)param;
            if (responseRes == 1 && MsgInviteDataMgr.GetInstance().CurResponseFriendId == UserData.GetInstance().charId)
            {
                //和服务器约定，只能被拉入队伍
                GroupInviteDataMgr.GetInstance().isOwner = false;
                GameStateManager.GetInstance().ChangeState(GameState.STATE_TEAMROOM);
            }
        }

        /// <summary>
        /// The loading panel appears only for room-mode teams entered from outside the game hall.
        /// The combat disconnect and combat result handlers hide it again.
        /// </summary>
        private void _OnConnectCombatServer(object param)
        {
            if (CombatDataRemoteManager.GetInstance().TeamMode == CombatTeamMode.RoomModeTeam && GameStateManager.GetInstance().CurrentState != GameState.STATE_GAMEHALL)
            {
                GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Show();
            }
        }

        /// <summary>
        /// Sends the combat login packet, built from the stored combat sign and current combat
        /// mode, once the combat socket connects.
        /// </summary>
        private void _OnConnectCombatSuccess(object param)
        {
            LoginCombatServerData sendData = new LoginCombatServerData();
            sendData.sign = RemoteDataMgr.GetInstance().CombatLoginSign;
            sendData.combatMode = (int)CombatDataRemoteManager.GetInstance().RemoteMode;
            sendData.playerMod = (byte)CombatDataRemoteManager.GetInstance().PlayerNumberMode;
            sendData.networkType = (byte)Device.GetNetworkState();
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EventNotifyLoginCombatServerData, sendData);
        }

        private void _OnNotifySocketDisconnect(object param)
        {
            // Only a combat socket disconnect hides the loading panel; other socket types change
            // nothing here.
            SocketManagerType type = (SocketManagerType)param;
            if (type == SocketManagerType.CombatSocket)
            {
                if (GetPanelWithType<LoadingPanel>() != null)
                {
                    GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
                }
            }
        }

        /// <summary>
        /// Result of LoginRegMgr_LY.Login_Channel, which GameLogin requests for channel 1102. Code
        /// 0 logs in with the SDK user id and session id; any other code hides loading and shows
        /// message 240.
        /// </summary>
        private void _OnNotifyLoginChannelSuccess(object param)
        {
            Debug.Log("_OnNotifyLoginChannelSuccess:" + (int)param);
            if ((int)param == 0)
            {
                stLoginParam loginparam = new stLoginParam();
                loginparam.strName = ThirdPtfMgr.Instance.UserId;
                loginparam.strPsw = ThirdPtfMgr.Instance.SessionId;
                loginparam.serverIndex = ThirdPtfMgr.Instance.GetChannelType();
                loginparam.strVersion = Device.getVersion();
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EventLogin, loginparam);
            }
            else
            {

                Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Hide();
                Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(240), MessageTipType.Default);
            }
        }

        /// <summary>
        /// Expects "mode,time". For "2,30": pos is 1, strSplit is "2", iResFlagLen is 4 - 2 = 2 and
        /// iTime is "30", which is only logged. Mode 2 sets team id 1 and a 2x2 match. A param
        /// without a comma skips parsing but still hides loading. A null param throws at IndexOf,
        /// and a non-numeric mode throws in Convert.ToInt32.
        /// </summary>
        private void _OnNotifyRequestCombatResult(object param)
        {
            string strRecv = (string)param;
            int pos = strRecv.IndexOf(",");
            if (pos != -1)
            {
                int iResFlagLen = strRecv.Length;
                Debug.Log("strRecv: " + strRecv);
                string strSplit = strRecv.Substring(0, pos);
                Debug.Log("_OnNotifyRequestCombatResult mode:" + strSplit);
                iResFlagLen = iResFlagLen - (pos + 1);
                Debug.Log("length:" + iResFlagLen);
                string iTime = strRecv.Substring(pos + 1, iResFlagLen);
                Debug.Log("time:" + iTime);

                int iMode = Convert.ToInt32(strSplit);
                //parse mode
                if (iMode == 1)
                {
                    CombatDataRemoteManager.GetInstance().MapMode = CombatMapMode.Map_Domina;
                    CombatDataRemoteManager.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.Player_Number_5x5;
                }
                else if (iMode == 2)
                {
                    LevelInfoManager.GetInstance().PlayerTeamID = 1;
                    CombatDataRemoteManager.GetInstance().MapMode = CombatMapMode.Map_Domina;
                    CombatDataRemoteManager.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.Player_Number_2x2;
                }
            }
            // Runs whether or not parsing happened, so the loading panel shown on combat connect
            // is hidden whenever a combat result arrives.
            if (UIManager.Instance.GetPanelWithType<LoadingPanel>() != null)
            {
                UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel").Hide();
            }
        }

        private void _OnNotifyServerCloseInfo(object param)
        {
            string str = param as string;
            if (str == null) return;

            Instance.GetPanel<StopServicePanel>(UIDefine.StopServiceNoticePrefab).Show(str);
        }

        /// <summary>
        /// Skips auto-login while a LoginPanel or RegisterPanel is cached, using Unity's bool
        /// conversion on the returned component. Otherwise code 0 logs in with the stored name and
        /// the panel's AutoCode as password.
        /// </summary>
        private void _OnLyLoginFinished(object param)
        {
            Debug.Log("_OnLyLoginFinished");
            if (Instance.GetPanelWithType<LoginPanel>() || Instance.GetPanelWithType<RegisterPanel>())
            {
                return;
            }
            else
            {
                if ((int)param == 0)
                {
                    stLoginParam loginparam = new stLoginParam();
                    loginparam.serverIndex = ThirdPtfMgr.Instance.GetChannelType();
                    loginparam.strName = PlayerPrefs.GetString("UserName", string.Empty);
                    loginparam.strPsw = Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).AutoCode;
                    loginparam.strVersion = Device.getVersion();
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EventLogin, loginparam);
                }
                else
                {
                    Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Hide();
                }
            }
        }

        /// <summary>
        /// Raises, then removes, the listeners keyed by the downloaded URL, so each registered
        /// callback fires for one download only.
        /// </summary>
        private void _OnHttpDownloadSuccess(object param)
        {
            string strIconUrl = (string)param;
            SummonerIconMgr.GetInstance().RaiseUIEvent(strIconUrl, null);
            SummonerIconMgr.GetInstance().RemoveEventListener(strIconUrl, null);
        }

        private void _OnHttpDownloadAbSuccess(object param)
        {
            string strIconUrl = (string)param;
            HttpDownLoadMgr.GetInstance().InvokeEventCB(strIconUrl, null);
            HttpDownLoadMgr.GetInstance().RemoveEventListener(strIconUrl, null);
        }

        private void _OnClickExit()
        {
            Application.Quit();
        }

        private void _OnClickRetry()
        {
            HttpDownLoadMgr.GetInstance().ClearData();//下载重试，但是没有关掉协程，需要清理
            UpdateListDataMgr.GetInstance().DynamicUpdate();//重试
            GetPanel<UpdatePanel>(UIDefine.UpdatePanelPrefab).ShowUpdate(true);
        }

        /// <summary>
        /// An empty string shows only an OK message. Any other value, null included (null is not
        /// equal to String.Empty), shows a retry or exit choice that leads to _OnClickRetry or
        /// _OnClickExit.
        /// </summary>
        private void _OnHttpDownloadAbError(object param)
        {
            bool hasAbMgr = (string)param != String.Empty;
            if (hasAbMgr)
            {
                GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(433), _OnClickRetry, _OnClickExit, MessageTipType.Default);
            }
            else
            {
                GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(433), MessageTipType.Default);
            }
        }

        private void _OnGetRankRewardAck(object param)
        {
            var loginParam = param as List<RankRewardArgs>;
            if (loginParam == null) return;

            if (GameStateManager.GetInstance().CurrentState == GameState.STATE_LADDER)
            {
            }
        }

        /// <summary>
        /// Resetting _isAddLoginListener makes the next 1102 login reattach its listener. After
        /// _ClearAllPanel every GetPanel call loads a new prefab. DontRequireReceiver keeps
        /// SendMessage from logging an error when nothing handles StartGameOnFrameEnd.
        /// </summary>
        private void _OnNotifyUserLogout(object param)
        {
            _isAddLoginListener = false;
            GameStateManager.GetInstance().Dispose();
            _ClearAllPanel();

            if (GameHallScene.Instance)
            {
                GameHallScene.Instance.gameObject.SendMessage("StartGameOnFrameEnd", SendMessageOptions.DontRequireReceiver);
            }

            if (ThirdPtfMgr.Instance.GetChannelType() == 1137 || ThirdPtfMgr.Instance.GetChannelType() == 1012)
            {
                // Adding string.Empty turns accountId into the string that the logout notification
                // takes.
                ThirdPtfMgr.Instance.EventNotifyLogoutChar(UserData.GetInstance().accountId + string.Empty);
            }
        }

        private void _OnGetServerList(object param)
        {
            Debug.Log("_OnGetServerList");
            GetPanel<ServerListPanel>("UIPrefab/LoginNotice/ServerListPanel").Show();
        }

        /// <summary>
        /// The id threshold picks the source: ids below 10000 use built-in master icons, and 10000
        /// or more load "&lt;id&gt;.jpg" through SummonerIconMgr for that server. A non-numeric
        /// strIcon makes Convert.ToInt32 throw.
        /// </summary>
        public Texture2D GetSummonerIcon(int serverId, string strIcon)
        {
            int iconId = Convert.ToInt32(strIcon);
            if (iconId < 10000)
            {
                return TextureResMgr.Instance.GetDefaultMasterIcon(iconId);
            }
            else
            {
                return SummonerIconMgr.GetInstance().getIconTexture(serverId, strIcon + ".jpg");
            }
        }

        private void _OnNotifyQuickJumpCharge(object param)
        {
            string strText = (string)param;
            
            // Confirming the dialog opens the charge panel through _OnClickCharge. The cancel
            // action is null.
            UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(strText, UIHelper.getString(434), UIHelper.getString(64), _OnClickCharge, null, MessageTipType.Default);
        }

        /// <summary>
        /// The SDK login flag is cleared only for channels above 1000. The logout itself and the
        /// honor reset run on every channel.
        /// </summary>
        private void _OnNotifyLoginOut(object param)
        {
            int sdkLogin = ThirdPtfMgr.Instance.GetChannelType();
            if (sdkLogin > 1000)
            {
                ThirdPtfMgr.Instance.IsSDKLoginIn = false;
            }

            GameManager.GetInstance().UserLogOut();
            PlayerRankManager.CurrentHonorValue = 0;
        }

        private void _OnNotifyGoToAppStar(object param)
        {
            // Confirming opens the AppStarUrl held by ServerInfoManager through _OnGoToAppStar.
            UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(1058), UIHelper.getString(1059), UIHelper.getString(1060), _OnGoToAppStar, null, MessageTipType.Default);
        }

        private void _OnGoToAppStar()
        {
            Application.OpenURL(ServerInfoManager.GetInstance().AppStarUrl);
        }

        private void _OnClickCharge()
        {
            UIManager.Instance.GetPanel<ChargePanel>(UIDefine.ChargePanelPrb).Show();
        }
    }
}
