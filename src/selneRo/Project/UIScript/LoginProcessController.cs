/*
 * Runs the game's login flow as a chain of steps on a Unity component, one coroutine per step. A
 * static step value moves forward one enum position at a time through GetNextProcess. WaitSequence
 * maps each step to a coroutine by name, starts it and waits for it to finish before moving on.
 * Most steps show a loading panel and poll a LoginProcessResult field on the UserData singleton
 * until it is no longer Waiting, then may show a panel and wait until it closes. UI-logic events,
 * registered in Start and removed in OnDestroy, can clear the login wait flag, offer a reset on
 * network failure, or switch to the hall.
 */
using System.Collections;
using AbMgr;
using UnityEngine;
using selneRo.DataManager;
using xGameEngine.Audio;
using xGameEngine.FX;
using xGameUtility;
using xGameData.FX;
using UnityEngine.Events;
using PlayerUIManager;
using selneRo.Project.UIScript;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.UIScript
{
    public class LoginProcessController : MonoBehaviour
    {
        /// <summary>
        /// Static, so the current step lasts beyond this component's lifetime; a new controller
        /// that sees UserLoginState already set continues from the stored step instead of
        /// restarting.
        /// </summary>
        static private LoginProcess curLoginProcess = LoginProcess.InitConnect;

        /// <summary>
        /// Set only for channel type 1001 and cleared only by _OnNotifyPublicLoginSuc; while it is
        /// true, WaitLongYuanLogin holds the sequence.
        /// </summary>
        private bool _needShowLogin_LY =false;
                
        /*
         * UnityEngine function
         */
        static private GameObject m_Bg;

        /// <summary>
        /// m_Bg is looked up before any step runs, because SetBackground and OnLoginFinished use it
        /// and do nothing while it is null.
        /// </summary>
        private void Start()
        {
            
            m_Bg = GameObject.Find("LoginBg");

            // Only a user who is not yet logged in gets the event listeners and a restart from
            // InitConnect; otherwise the flow resumes from the static step.
            if (!TSingleton<UserData>.GetInstance().UserLoginState)
            {
                TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_login_result, _OnNotifyPublicLoginSuc);
                TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_LINKSERVERERROR, OnDisconnect);
                TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_LINKSERVERTIMEOUT, OnTimeOut);
                TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTeachLoadGetUserInfo, _OnNotifyTeachLoadGetUserInfo);
                // The flag must be set before the sequence starts, so that WaitLongYuanLogin sees
                // it when its step comes up.
                if (ThirdPtfMgr.Instance.GetChannelType() == 1001)
                {
                    _needShowLogin_LY = true;
                }
                BeginLoginProcessFromStart ();
            }
            else
            {
                ContinueLoginProcess();
            }
        }

        /// <summary>
        /// Stops the step coroutines before removing the listeners, so no step keeps polling after
        /// the component is gone; the four removals match the four registrations in Start.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_login_result, _OnNotifyPublicLoginSuc);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_LINKSERVERERROR, OnDisconnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_LINKSERVERTIMEOUT, OnTimeOut);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTeachLoadGetUserInfo, _OnNotifyTeachLoadGetUserInfo);
        }

        /// <summary>
        /// Resets to InitConnect; ContinueLoginProcess advances once before running anything, so no
        /// coroutine is started for InitConnect itself.
        /// </summary>
        private void BeginLoginProcessFromStart()
        {
            // login process begin to login start
            curLoginProcess = LoginProcess.InitConnect;
            ContinueLoginProcess();
        }

        /// <summary>
        /// Advances one step and runs the sequence from there, or finishes at once if that reaches
        /// LoginFinished. For example, resuming while the static value is already LoginFinished
        /// stays at LoginFinished and calls OnLoginFinished directly.
        /// </summary>
        private void ContinueLoginProcess()
        {
            curLoginProcess = GetNextProcess(curLoginProcess);
            if (curLoginProcess != LoginProcess.LoginFinished)
                StartCoroutine("WaitSequence");
            else
                OnLoginFinished();

            // The background sound starts for every resulting step except LoginLogo; for
            // LoginLogo, WaitStartLogo plays the same sound itself after a frame.
            if (curLoginProcess != LoginProcess.LoginLogo)
            {
                TSingleton<AudioController>.GetInstance().PlayBackSound(1001);

            }
        }

        /// <summary>
        /// Started by its string name, so StopAllCoroutines in OnDestroy can stop it; the step
        /// coroutines below are also started by name, so renaming one of them without changing the
        /// matching string here means that step no longer runs, and no compile error points to it.
        /// </summary>
        private IEnumerator WaitSequence()
        {
            while (curLoginProcess != LoginProcess.LoginFinished)
            {
                string func = string.Empty;
                // Steps that have no case here, InitConnect included, get an empty name and are
                // passed over without waiting.
                switch (curLoginProcess)
                {
                    case LoginProcess.LoginLogo:
                        func = "WaitStartLogo";
                        break;
                    case LoginProcess.ServerList:
                        func = "WaitServerList";
                        break;
                    case LoginProcess.SelectServer:
                        func = "WaitSelectServer";
                        break;
                    case LoginProcess.GameUpdateState:
                        func = "WaitUpdate";
                        break;
                    case LoginProcess.DynamicUpdateState:
                        func = "WaitDynamicUpdate";
                        break;
                    case LoginProcess.GameActiveVerify:
                        func = "WaitGameActive";
                        break;
                    case LoginProcess.LoginSoundOpen:
                        func = "WaitLongYuanLogin";
                        break;
                    case LoginProcess.CreateMaster:
                        func = "WaitCreateMaster";
                        break;
                    case LoginProcess.TeachPanel:
                        func = "WaitTeachPanel";
                        break;
                    case LoginProcess.LoginNotice:
                        func = "WaitLoginNotice";  
                        break;
                    default:
                        func = string.Empty;
                        break;
                }

                if (func != string.Empty)
                {
                    // Yielding the nested coroutine keeps the loop on this step until that
                    // coroutine has run to its end.
                    yield return StartCoroutine(func);
                }
                
                curLoginProcess = GetNextProcess(curLoginProcess);
            }
            // Reached once the loop advances past the last step before LoginFinished.
            SetBackground(false);
            OnLoginFinished();
        }

        /// <summary>
        /// A user who is already logged in skips the warning panel, the sound and the settings
        /// load.
        /// </summary>
        private IEnumerator WaitStartLogo()
        {
            if (TSingleton<UserData>.GetInstance().UserLoginState)
                yield break;

            WarningPanel _warningPanel = UIManager.Instance.GetPanel<WarningPanel>(UIDefine.WarningPanelPrefab);
            _warningPanel.Show();
            // Waits one frame after showing the warning panel before starting the sound and
            // applying the saved settings.
            yield return 0;
            TSingleton<AudioController>.GetInstance().PlayBackSound(1001);
            _SystemSetting();
        }

        /// <summary>
        /// The confirm action of the update prompt in WaitUpdate: it opens the update URL and then
        /// quits the application.
        /// </summary>
        private void OpenUrlUpdate()
        {
            Application.OpenURL(TSingleton<ServerInfoManager>.GetInstance().UpdateUrl);
            Application.Quit();
        }

        /// <summary>
        /// The cancel action of the same prompt: it quits only when the update is not forced, so on
        /// a forced update cancelling does nothing.
        /// </summary>
        private void CancelUpdate()
        {
            if (TSingleton<ServerInfoManager>.GetInstance().UpdateType != UPDATE_TYPE.UPDATE_FORCE)
            {
                Debug.Log("GameQuit");
                Application.Quit();
            }
        }

        /// <summary>
        /// Waits for the server list result and shows the server list panel only on Success; the
        /// loading panel is hidden whatever the result.
        /// </summary>
        private IEnumerator WaitServerList()
        {
            LoadingPanel _loadingPanel = UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb);
            _loadingPanel.Show();


            while (TSingleton<UserData>.GetInstance().LoginData.ServerListRet == LoginProcessResult.Waiting)
            {
                yield return 0;
            }

            if (TSingleton<UserData>.GetInstance().LoginData.ServerListRet == LoginProcessResult.Success)
            {
                ServerListPanel _serverListPanel = UIManager.Instance.GetPanel<ServerListPanel>("UIPrefab/LoginNotice/ServerListPanel");
                _serverListPanel.Show();
            }
           


            _loadingPanel.Hide();
        }

        /// <summary>
        /// Waits for the server choice with no panel of its own; the choice is made elsewhere and
        /// reported through SelectServerRet.
        /// </summary>
        private IEnumerator WaitSelectServer()
        {
            while (TSingleton<UserData>.GetInstance().LoginData.SelectServerRet == LoginProcessResult.Waiting)
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Waits for the update check result; only on Success is the player shown an update prompt.
        /// </summary>
        private IEnumerator WaitUpdate()
        {
            LoadingPanel _loadingPanel = UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb);
            _loadingPanel.Show();

            // 硬性资源更新
            while (TSingleton<UserData>.GetInstance().LoginData.GameUpdateRet == LoginProcessResult.Waiting)
            {
                yield return 0;
            }

            _loadingPanel.Hide();

            if (TSingleton<UserData>.GetInstance().LoginData.GameUpdateRet == LoginProcessResult.Success)
            {
                string msg = string.Empty;

                // The prompt text depends on whether the update is forced: string 330 if it is,
                // 331 if not.
                if (TSingleton<ServerInfoManager>.GetInstance().UpdateType == UPDATE_TYPE.UPDATE_FORCE)
                {
                    msg = UIHelper.getString(330);
                }
                else
                {
                    msg = UIHelper.getString(331);
                }

                MessageCheckPanel _updatePanel = UIManager.Instance.GetPanel<MessageCheckPanel>(
                                                                            UIDefine.MessageCheckPrefab);

                _updatePanel.ShowMessage(msg,
                                        OpenUrlUpdate, CancelUpdate, MessageTipType.Default);


                // block
                MessageCheckPanel updatePanel = UIManager.Instance.GetPanelWithType<MessageCheckPanel>();
                // A panel that is missing or inactive ends the wait at once; otherwise the
                // sequence stays here until the prompt closes.
                while (updatePanel && updatePanel.IsActive)
                {
                    yield return 0;
                }
            }

            //  first ok start req init data
            TSingleton<GameManager>.GetInstance().ReqUserData();

        }

        /// <summary>
        /// The completion callback given to LoadDataResAb; it only raises the flag that the update
        /// coroutines poll.
        /// </summary>
        void OnLoadDataResComplete(string str)
        {
            bConfigInitOk = true;
        }
        /// <summary>
        /// Static flag shared by WaitDynamicUpdate and WaitTeachPanel; each clears it before
        /// requesting a load, so an earlier true value can't end the next wait early.
        /// </summary>
        private static bool bConfigInitOk;
        // 热资源更新
        private IEnumerator WaitDynamicUpdate()
        {
            // The asset-bundle update check runs only when FS.IS_AB is set and no combat reconnect
            // is pending; otherwise the step goes straight to SynInitData.
            if (FS.IS_AB == true && TSingleton<RemoteManager>.GetInstance().BReConnectCombat == false)
            {
				UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).ShowCheckUpdate ();
                TSingleton<UpdateListDataMgr>.GetInstance().DynamicUpdate();
                // Both conditions must hold before going on: the update list check has succeeded
                // and the panel reports it may hide its check view.
                while (!TSingleton<UpdateListDataMgr>.GetInstance().IsCheckUpdataSuc ||
                    !UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).CanHideCheckUpdate ())
                {
                    yield return 0;
                }
                // Data bundles are reloaded only after a download; without one, the already loaded
                // data stays in use.
                if (TSingleton<UpdateListDataMgr>.GetInstance().NeedDownloadRes)
                {
					UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).ShowUpdate(false);
                    while (!TSingleton<UpdateListDataMgr>.GetInstance().IsUpdateSuc ||
						!UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).CanHide ())
                    {
                        yield return 0;
                    }


                    bConfigInitOk = false;
                    AbMgr.AbResMgr.Instance().LoadDataResAb(OnLoadDataResComplete, true);
                    while (!bConfigInitOk)
                    {
                        yield return 0;
                    }

                    var bConfig = AbMgr.AbResMgr.Instance().isConfigUpdated();
                    Debug.Log("isConfigUpdated =" + bConfig);

                    // The character and hero-skin managers are rebuilt only when the reload
                    // reports changed config, so their cached data matches the new bundles.
                    if (bConfig)
                    {
                        TSingleton<CharManager>.GetInstance().ReInit();
                        TSingleton<HeroSkinsDataManager>.GetInstance().ReInit();
                    }

                    TSingleton<AudioController>.GetInstance().PlayBackSound(1001);
                }
                
            }
            
            // SynInitData runs on both paths and this step waits for it to end before clearing the
            // loading cache and showing the hero star panel.
            yield return StartCoroutine(TSingleton<GameManager>.GetInstance().SynInitData());
            
            AbResMgr.CacheLoadingDic_Clear ();
            UIManager.Instance.GetPanel<HeroStarPanel>(UIDefine.HeroStarPrefab).Show();
            // Cleared here, so the update check above is skipped only for the one pass that
            // follows a combat reconnect.
            TSingleton<RemoteManager>.GetInstance().BReConnectCombat = false;

			UIManager.Instance.GetPanel<UpdatePanel>(UIDefine.UpdatePanelPrefab).Hide ();
            _SystemPush(); 
            yield return 0;
        }
        
        /// <summary>
        /// Waits for the activation check; on Success it shows the activation panel and holds the
        /// sequence until that panel is gone or inactive.
        /// </summary>
        private IEnumerator WaitGameActive()
        {
            LoadingPanel _loadingPanel = UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb);
            _loadingPanel.Show();

            while (TSingleton<UserData>.GetInstance().LoginData.GameActiveRet == LoginProcessResult.Waiting)
            {
                yield return 0;
            }

            _loadingPanel.Hide();

            if (TSingleton<UserData>.GetInstance().LoginData.GameActiveRet == LoginProcessResult.Success)
            {
                GameActive _gameActivePanel = UIManager.Instance.GetPanel<GameActive>(UIDefine.GameActivePrefab);
                _gameActivePanel.Show();

                GameActive gameActivePanel = UIManager.Instance.GetPanelWithType<GameActive>();
                while (gameActivePanel && gameActivePanel.IsActive)
                {
                    yield return 0;
                }
            }
        }

        /// <summary>
        /// Polls the instance flag set in Start; on a channel other than 1001 the flag is false, so
        /// this step ends at once.
        /// </summary>
        private IEnumerator WaitLongYuanLogin()
        {
            while (_needShowLogin_LY)
            {
                yield return 0;
            }
        }
        
        /// <summary>
        /// On Success the background is shown and the game state changes to the master-creation
        /// state; the sequence then waits while the creation panel is showing.
        /// </summary>
        private IEnumerator WaitCreateMaster()
        {
            LoadingPanel _loadingPanel = UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb);
            _loadingPanel.Show();

            while (TSingleton<UserData>.GetInstance().LoginData.CreateMasterRet == LoginProcessResult.Waiting)
            {
                yield return 0;
            }

            _loadingPanel.Hide();

            if (TSingleton<UserData>.GetInstance().LoginData.CreateMasterRet == LoginProcessResult.Success)
            {
                SetBackground(true);
                
                TSingleton<GameStateManager>.GetInstance().ChangeState(selneRo.Project.Assets.Scripts.GameStates.GameState.Login_CreateMaterPnl);

                // The panel is looked up after the state change, which is expected to bring it up;
                // if it is not found, the wait ends at once.
                CreateMasterPanel createMasterPanel = UIManager.Instance.GetPanelWithType<CreateMasterPanel>();
                while (createMasterPanel && createMasterPanel.IsShow)
                {
                    yield return 0;
                }
            }
        }

        /// <summary>
        /// Waits for the new-player course result; on Success it may download tutorial resources,
        /// then loads init data and waits for the player choice panel.
        /// </summary>
        private IEnumerator WaitTeachPanel()
        {
            LoadingPanel _loadingPanel = UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb);
            _loadingPanel.Show();

            // This waits until the tutorial result is no longer Waiting.
            while (TSingleton<UserData>.GetInstance().LoginData.NewPlayerCourseRet == LoginProcessResult.Waiting)
            {
                yield return 0;
            }

            if (TSingleton<UserData>.GetInstance().LoginData.NewPlayerCourseRet == LoginProcessResult.Success)
            {
                // With both FS.IS_AB and FS.IS_TEACHLOAD set, the loading panel gives way to the
                // update panel, and the same check, download and reload sequence as
                // WaitDynamicUpdate runs, this time for tutorial resources.
                if (FS.IS_AB == true && FS.IS_TEACHLOAD == true)
                {
                    _loadingPanel.Hide();

					UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).ShowCheckUpdate ();
                    TSingleton<UpdateListDataMgr>.GetInstance().DynamicUpdateTeach();
                    



                    while (!TSingleton<UpdateListDataMgr>.GetInstance().IsCheckUpdataSuc || 
						!UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).CanHideCheckUpdate ())
                    {
                        yield return 0;
                    }
                    if (TSingleton<UpdateListDataMgr>.GetInstance().NeedDownloadRes)
                    {
						UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).ShowUpdate(false);
						
						while (!TSingleton<UpdateListDataMgr>.GetInstance().IsUpdateSuc ||
							!UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).CanHide ())
                        {
                            yield return 0;
                        }

                        bConfigInitOk = false;
                        AbMgr.AbResMgr.Instance().LoadDataResAb(OnLoadDataResComplete, true);
                        while (!bConfigInitOk)
                        {
                            yield return 0;
                        }

                        var bConfig = AbMgr.AbResMgr.Instance().isConfigUpdated();
                        Debug.Log("isConfigUpdated =" + bConfig);

                        if (bConfig)
                        {
                            TSingleton<CharManager>.GetInstance().ReInit();
                            TSingleton<HeroSkinsDataManager>.GetInstance().ReInit();
                        }
                        TSingleton<AudioController>.GetInstance().PlayBackSound(1001);
                    }
                    // Recorded whether or not a download was needed, once the tutorial resource
                    // check has passed.
                    TSingleton<UpdateListDataMgr>.GetInstance().SetFirstLoadTeachResComplete();
                }
                yield return StartCoroutine(TSingleton<GameManager>.GetInstance().SynInitData());
				UIManager.Instance.GetPanel<UpdatePanel> (UIDefine.UpdatePanelPrefab).Hide ();
                // The loading panel is hidden here only when the tutorial-update branch did not
                // already hide it.
                if (!(FS.IS_AB == true && FS.IS_TEACHLOAD == true))
                {
					_loadingPanel.Hide ();
				}

                PlayerChoicePanel _playerChoicePanel = UIManager.Instance.GetPanel<PlayerChoicePanel>(UIDefine.NewPlayerChoicePrefab);
                _playerChoicePanel.Show();

                PlayerChoicePanel playerChoicePanel = UIManager.Instance.GetPanelWithType<PlayerChoicePanel>();
                // Holds the sequence until the player choice panel closes or can't be found.
                while (playerChoicePanel && playerChoicePanel.IsShow)
                {
                    yield return 0;
                }
            }
        }

        /// <summary>
        /// Waits for the login notice result; on Success it shows the background and the notice
        /// text from UserData, then waits until the notice panel closes.
        /// </summary>
        private IEnumerator WaitLoginNotice()
        {
            LoadingPanel _loadingPanel = UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb);
            _loadingPanel.Show();

            while (TSingleton<UserData>.GetInstance().LoginData.LoginNoticeRet == LoginProcessResult.Waiting)
            {
                yield return 0;
            }

            _loadingPanel.Hide();


            // logic
            if (TSingleton<UserData>.GetInstance().LoginData.LoginNoticeRet == LoginProcessResult.Success)
            {
                SetBackground(true);
                LoginNoticePanel _panel = UIManager.Instance.GetPanel<LoginNoticePanel>(UIDefine.LoginNoticePrefab);
                _panel.Show(TSingleton<UserData>.GetInstance().strLoginNotice);

                // block
                while (_panel.IsShow)
                {
                    yield return 0;
                }
            }
        }

        /*
         * Just Support Process in LoginProcess
         * Please notice if you want to add a new process in LoginProcess,
         *      you must add it in this function
         * */
        static private LoginProcess GetNextProcess(LoginProcess curProcess)
        {
            // Works on the enum's numeric values: any step below LoginFinished goes to the next
            // value, so a step at value 3 becomes 4, and LoginFinished or anything above it gives
            // LoginFinished. A new step therefore has to sit before LoginFinished in the enum, and
            // it needs a case in WaitSequence if it should wait.
            return curProcess < LoginProcess.LoginFinished ? curProcess + 1 : LoginProcess.LoginFinished;
        }

        /// <summary>
        /// Static, and sets the shared step itself, so it also marks the flow done when called
        /// straight from ContinueLoginProcess.
        /// </summary>
        static private void OnLoginFinished()
        {
            curLoginProcess = LoginProcess.LoginFinished;
            SetBackground(false);

            // Only channel types 1137 and 1012 receive a report; bCreateRole chooses a
            // character-creation report over a login report, and the numeric ids are turned into
            // strings by appending an empty string.
            if (ThirdPtfMgr.Instance.GetChannelType() == 1137 || ThirdPtfMgr.Instance.GetChannelType() == 1012)
            {
                UserData _userData = TSingleton<UserData>.GetInstance();
                Debug.Log("OnLoginFinished " + _userData.accountId + " ," + _userData.charName + ", " + _userData.serverId);
                
                if(ThirdPtfMgr.Instance.bCreateRole)
                    ThirdPtfMgr.Instance.EventNotifyCreateChar(_userData.accountId + "", _userData.charName,
                                                                    _userData.serverId + "");
                else
                    ThirdPtfMgr.Instance.EventNotifyLoginChar(_userData.accountId + "", _userData.charName,
                                                                    _userData.serverId + "", TSingleton<UserData>.GetInstance().charHonorValue+"");
            }
        }

        /// <summary>
        /// Static and public so code outside this component can toggle the background; true shows
        /// it, false hides it, and both do nothing while m_Bg is null.
        /// </summary>
        static public void SetBackground(bool forward)
        {
            if (!forward)
            {
                if (m_Bg != null)
                {
                    m_Bg.SetActive(false);
                }
            }
            else
            {
                if (m_Bg != null)
                {
                    m_Bg.SetActive(true);
                }
            }
        }

        /// <summary>
        /// With the tutorial resources loaded in the login flow (FS.IS_TEACHLOAD), the hero list
        /// only notifies; the player then goes from login or creation to the hall from here.
        /// </summary>
        void _OnNotifyTeachLoadGetUserInfo(object param)
        {
            // Switches to the hall state each time the tutorial-load user-info event arrives; the
            // event is listened for only while this controller exists and the user was not logged
            // in at Start.
            TSingleton<selneRo.Project.Assets.Scripts.GameStates.GameStateMgr>.GetInstance().ChangeState(selneRo.Project.Assets.Scripts.GameStates.GameState.GameState_Hall);
        }

        /// <summary>
        /// Releases WaitLongYuanLogin on channel 1001; on any other channel the flag was never set.
        /// </summary>
        void _OnNotifyPublicLoginSuc(object param)
        {
            if (ThirdPtfMgr.Instance.GetChannelType() == 1001)
            {
                _needShowLogin_LY = false;
            }
        }
        /// <summary>
        /// 通知网络断开
        /// </summary>
        /// <param name="param"></param>
        void OnDisconnect(object param)
        {
            // Acts only while the game state is OpenLoading and the flow is on the server list or
            // server select step; at other times disconnect events are ignored here.
            if (TSingleton<GameStateManager>.GetInstance().CurrentState == selneRo.Project.Assets.Scripts.GameStates.GameState.OpenLoading)
            {
                if (curLoginProcess == LoginProcess.ServerList || curLoginProcess == LoginProcess.SelectServer)
                {
                    MessageCallBackParam msgParam = new MessageCallBackParam();
                    // Raises a message box with string 419 whose OK action is OkCallBack.
                    msgParam.message = UIStringHelper.GetUIStringInfo(419);
                    msgParam.callback = new UnityAction(OkCallBack);
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_show_messagebox, msgParam);
                }

            }

        }
        /// <summary>
        /// Same handling as OnDisconnect, applied to the link-timeout event.
        /// </summary>
        void OnTimeOut(object param)
        {
            if (TSingleton<GameStateManager>.GetInstance().CurrentState == selneRo.Project.Assets.Scripts.GameStates.GameState.OpenLoading)
            {
                if (curLoginProcess == LoginProcess.ServerList || curLoginProcess == LoginProcess.SelectServer)
                {
                    MessageCallBackParam msgParam = new MessageCallBackParam();
                    msgParam.message = UIStringHelper.GetUIStringInfo(419);
                    msgParam.callback = new UnityAction(OkCallBack);
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_show_messagebox, msgParam);
                }
            }
        }
     
        /// <summary>
        /// Raises the game-reset event first, then disposes the remote manager.
        /// </summary>
        void OkCallBack()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_RESET_GAME, null);
            TSingleton<RemoteManager>.GetInstance().Dispose();
        }
        /// <summary>
        /// ReadSetting has to run first so that the values read below come from the stored
        /// settings.
        /// </summary>
        private void _SystemSetting()
        {
            TSingleton<SystemSettingManager>.GetInstance().ReadSetting();

            // The music setting goes to SoundVolume, while the sound setting feeds both
            // ActorVolume and AudioVolume.
            float fValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(SystemSettingManager.EConfigurationKey.MusicVolume.ToString());
            _SetMusicVolume(fValue);

            fValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(SystemSettingManager.EConfigurationKey.SoundVolume.ToString());
            _SetSoundVolume(fValue);

            fValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(SystemSettingManager.EConfigurationKey.VibrancySwitch.ToString());
            // Any stored value above zero turns vibration on, so 0 or a negative value leaves it
            // off.
            bool bVibrate = fValue > 0 ? true : false;
            UIHelper.isVibrate = bVibrate;

            selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DefaultSettingDefine.SystemDefaultSetting();

            // The stored float is cut to an int before the enum cast, so 2.7 becomes enum value 2.
            xGameData.FX.FXData.FXBadd _effectQuality = (xGameData.FX.FXData.FXBadd)(int)TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(SystemSettingManager.EConfigurationKey.EffectQuality.ToString());
            TSingleton<FXController>.GetInstance().FXBaddish = _effectQuality;

        }

        private void _SetMusicVolume(float value)
        {
            TSingleton<AudioController>.GetInstance().SoundVolume = value;
        }

        private void _SetSoundVolume(float value)
        {
            TSingleton<AudioController>.GetInstance().ActorVolume = value;
            TSingleton<AudioController>.GetInstance().AudioVolume = value;
        }

        private void _SystemPush()
        {
            // Local notifications are scheduled only on platforms other than Android.
            if (Application.platform != RuntimePlatform.Android)
            {
                int pushTime1 = 0;
                // Each time value is taken as a count of minutes and split into hour and minute
                // below.
                TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_PUSHMESSAGETIME1, out pushTime1);
                int pushTime2 = 0;
                TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_PUSHMESSAGETIME2, out pushTime2);

                int index1 = 0;
                TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_PUSHMESSAGEID1, out index1);
                int index2 = 0;
                TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_PUSHMESSAGEID2, out index2);
                
                //清除当日重复推送
                SysServer.CancelAllLocalNotifications();

                // A zero message id skips that reminder; the two reminders are set independently.
                if (index1 != 0)
                {
                    string msg = UIStringHelper.GetUIStringInfo(index1);
                    Debug.Log("push1/" + msg + "/" + pushTime1);
                    // For example, pushTime1 = 1230 gives hour1 = 20 and min1 = 30, scheduled to
                    // repeat each day.
                    int hour1 = pushTime1 / 60;
                    int min1 = pushTime1 - (hour1 * 60);
                    SysServer.SetLocalNotification(msg, hour1, min1, 0, SysServer.RepeatType.Repeat_Day); //轮循1天
                }
                if (index2 != 0)
                {
                    string msg = UIStringHelper.GetUIStringInfo(index2);
                    Debug.Log("push2/" + msg + "/" + pushTime2);
                    int hour2 = pushTime2 / 60;
                    int min2 = pushTime2 - (hour2 * 60);
                    SysServer.SetLocalNotification(msg, hour2, min2, 0, SysServer.RepeatType.Repeat_Day); //轮循1天
                }
            }
           

        }
    }
}
