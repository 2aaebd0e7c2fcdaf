/*
 * Drives the main menu's left-side buttons: each click goes through a shared debounce and a combat
 * check, then switches GameStateManager to a screen, sometimes after telling that screen's jump
 * manager to return to Menu and clearing its gain warning. Game-state change events light the
 * matching button highlight. The panel also watches connection events. When a reconnect is needed
 * and the user is logged in, it shows a message whose confirm callback resets or reconnects the
 * socket, shows the loading panel for three seconds and then checks again. A login success cancels
 * that cycle and clears the reconnect flags. bReconnecting is shared by these handlers and stops
 * prompts from stacking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.RemoteScript;
using xGameUtility;
namespace selneRo.Project.UIScript
{
    public class MenuPanel : NGUIBasePanel
    {
        /// <summary>
        /// Sizes menuHighlights. _InitComponent fills exactly this many slots, and
        /// _OnGameStateChanged indexes them.
        /// </summary>
        const int MenuNum = 5;//菜单按钮个数
        const string ButtonsAnimName = "MenuBackAnimation";

        /// <summary>
        /// Assigned only from XDataMenuPanel in Awake. List position picks the click handler in
        /// _InitButtonEvent.
        /// </summary>
        List<GameObject> objLeftButtons;

        CommonHighLight[] menuHighlights = new CommonHighLight[MenuNum];
            
        private Animation mMainAnim;

        /// <summary>
        /// Static, so the 0.3 second debounce is shared by every MenuPanel instance.
        /// </summary>
        private static float _LastClickTime = 0;
        /// <summary>
        /// Set while a reconnect prompt or its loading delay is pending. It is cleared by
        /// DelayHideLoading or by a login success.
        /// </summary>
        private bool bReconnecting = false;

        /// <summary>
        /// Stops any running clip first so the button animation starts cleanly. Entering plays the
        /// clip backward, and exiting plays it forward.
        /// </summary>
        public void OnEnterState()
        {
            if (mMainAnim != null)
            {
                if (mMainAnim.isPlaying)
                {
                    mMainAnim.Stop();
                }
                UIHelper.PlayAnimationBackward(mMainAnim, ButtonsAnimName);
            }
        }

        public void OnExitState()
        {
            if (mMainAnim != null)
            {
                if (mMainAnim.isPlaying)
                {
                    mMainAnim.Stop();
                }
                UIHelper.PlayAnimationForward(mMainAnim, ButtonsAnimName);
            }
        }
        
        protected override void Awake()
        {
            // Copied before base.Awake. Start later reads objLeftButtons to bind the clicks.
            var xdata = GetComponent<XDataMenuPanel>();

            if (xdata != null)
            {
                enabled = xdata.enabled;
                this.objLeftButtons = xdata.objLeftButtons;
            }

            base.Awake();
        }

        private void Start()
        {
            _Init();
        }

        private void _Init()
        {
            _InitComponent();
            _InitEvent();
            _InitButtonEvent();

            ShowVersion();
        }

        private void _InitComponent()
        {
            mMainAnim = GetComponent<Animation>();
            // Slot order is Play, Hero, Talent, News, Store. _OnGameStateChanged relies on it,
            // mapping Honor to slot 3.
            menuHighlights[0] = this._cachedTransform.Find("Left/Button_Play").GetComponent<CommonHighLight>();
            menuHighlights[1] = this._cachedTransform.Find("Left/Button_Hero").GetComponent<CommonHighLight>();
            menuHighlights[2] = this._cachedTransform.Find("Left/Button_Talent").GetComponent<CommonHighLight>();
            menuHighlights[3] = this._cachedTransform.Find("Left/Button_News").GetComponent<CommonHighLight>();
            menuHighlights[4] = this._cachedTransform.Find("Left/Button_Store").GetComponent<CommonHighLight>();
        }

        private void _InitEvent()
        {
            xGameUtility.TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Game_State_Changed, _OnGameStateChanged);

            xGameUtility.TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_CharReconnect, OnGameTimeOut);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Login_Success, _OnConnectGameSuccess);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_ConnectGate_TimeOut, OnConnectTimeOut);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Socket_Disconnect, OnDisconnect);
        }

        protected override void OnDestroy()
        {
            _RemoveEvent();
            base.OnDestroy();
        }

        private void _RemoveEvent()
        {
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Game_State_Changed, _OnGameStateChanged);

            xGameUtility.TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_CharReconnect, OnGameTimeOut);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Login_Success, _OnConnectGameSuccess);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_ConnectGate_TimeOut, OnConnectTimeOut);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Socket_Disconnect, OnDisconnect);
        }

        private void _InitButtonEvent()
        {
            // Index 0 to 5 maps to Play, Inscription, Talent, Honor, Store and UserInfo. Entries
            // past index 5 get no handler.
            for (int i = 0; i < objLeftButtons.Count; ++i)
            {
                int n = i;
                switch (n)
                {
                    case 0:
                        UIEventListener.Get(objLeftButtons[i]).onClick = OnClickPlay;
                        break;

                    case 1:
                        UIEventListener.Get(objLeftButtons[i]).onClick = OnClickInscription;
                        break;

                    case 2:
                        UIEventListener.Get(objLeftButtons[i]).onClick = OnClickTalent;
                        break;

                    case 3:
                        UIEventListener.Get(objLeftButtons[i]).onClick = OnClickHonor;
                        break;

                    case 4:
                        UIEventListener.Get(objLeftButtons[i]).onClick = OnClickStore;
                        break;

                    case 5:
                        UIEventListener.Get(objLeftButtons[i]).onClick = OnClickUserInfo;
                        break;
                }
            }
        }

        bool CheckCanClick()
        {
            // All menu clicks are refused while a combat or combat-preparation state is current.
            if (TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.Combat || TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.CombatPreparation)
                return false;

            // Example: a click accepted at 10.0 s blocks one at 10.2 s and allows one at 10.31 s.
            // A refused click does not move _LastClickTime, and a gap of exactly 0.3 s is refused.
            if (Time.time - _LastClickTime > 0.3f)
            {
                _LastClickTime = Time.time;
                return true;
            }
            else
            {
                return false;
            }
        }

        void OnClickPlay(GameObject go)
        {
            if (!CheckCanClick())
                return;

            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Mode);
        }

        void OnClickInscription(GameObject go)
        {
            if (!CheckCanClick())
                return;

            // The return state is set before the state change so that leaving the gem screen comes
            // back to Menu.
            TSingleton<GemPanelJumpMgr>.GetInstance().QuitJumpState = GameState.Menu;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Gem);

            //可点击了则设置为不提示
            CancelWarn(WarnPlaceType.Gem);
        }

        void OnClickTalent(GameObject go)
        {
            if (!CheckCanClick())
                return;

            TSingleton<TalentPanelJumpMgr>.GetInstance().QuitJumpState = GameState.Menu;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Talent);

            //可点击了则设置为不提示
            CancelWarn(WarnPlaceType.Talent);
        }

        void OnClickHonor(GameObject go)
        {
            if (!CheckCanClick())
                return;

            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Honor);
        }

        void OnClickStore(GameObject go)
        {
            if (!CheckCanClick())
                return;

            // The store opens on the Activity page and returns to Menu.
            TSingleton<StorePanelJumpMgr>.GetInstance().StoreInitPage = StoreUIDefine.PageType.Activity;
            TSingleton<StorePanelJumpMgr>.GetInstance().QuitJumpState = GameState.Menu;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Store);
            //可点击了则设置为不提示
            CancelWarn(WarnPlaceType.Store);
        }

        void OnClickUserInfo(GameObject go)
        {
            if (!CheckCanClick())
                return;

            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Users);//用户信息中心
        }

        void OnClickMsgInvite(GameObject go)
        {
            Debug.Log("_OnClickMsgInvite");
            if (!CheckCanClick())
                return;

            MsgInvitePanel invite = PlayerUIManager.UIManager.Instance.GetPanelWithType<MsgInvitePanel>();

            // Switches state only when the invite panel does not exist or is not active.
            if (!invite || !invite.IsActive)
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.WellComeMsg);
        }

        public void HideMask()
        {
            this.transform.FindChild("MaskBg").gameObject.SetActive(false);
        }

        void _OnGameStateChanged(object param)
        {
            // Any parameter that is not a GameStateChangeParam is ignored.
            GameStateChangeParam gameStateParam = param as GameStateChangeParam;
            if (gameStateParam == null)
                return;

            switch (gameStateParam.nextStateType)
            {
                case GameState.Mode:
                    menuHighlights[0].IsSelected = true;
                    break;
                case GameState.Gem:
                    menuHighlights[1].IsSelected = true;
                    break;
                case GameState.Talent:
                    menuHighlights[2].IsSelected = true;
                    break;
                case GameState.Store:
                    menuHighlights[4].IsSelected = true;
                    break;
                case GameState.Honor:
                    menuHighlights[3].IsSelected = true;
                    break;
                // Any other target state, such as Menu or Users, clears the selection of all left
                // menu buttons.
                default:
                    UIItemHighLight.ClearSelectedStateByType(UIHighLightType.LeftMenuButton);
                    break;
            }
        }

        void OnConnectTimeOut(object param)
        {
            // Timeouts and disconnects lead to the same prompt, but only when no reconnect is in
            // progress and RemoteManager asks for one.
            if (!bReconnecting && TSingleton<RemoteManager>.GetInstance().BNeedReconnect)
                OnGameTimeOut(null);
        }

        void OnDisconnect(object param)
        {
            if (!bReconnecting && TSingleton<RemoteManager>.GetInstance().BNeedReconnect)
                OnGameTimeOut(null);
        }

        void OnGameTimeOut(object param)
        {
            Debug.Log(TSingleton<RemoteManager>.GetInstance().BNeedReconnect);
            // This also requires the user to be logged in. The flag is set before the message is
            // raised, so later timeouts, disconnects or reconnect events add no second prompt.
            if (!bReconnecting && TSingleton<UserData>.GetInstance().UserLoginState && TSingleton<RemoteManager>.GetInstance().BNeedReconnect)
            {
                Debug.Log("OnGameTimeOut.....");
                bReconnecting = true;
                MessageCallBackParam callbackparam = new MessageCallBackParam();
                callbackparam.message = UIHelper.getString(254);
                // OkCallBack is passed as the message's callback; the reconnect starts from it.
                callbackparam.callback = OkCallBack;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UI_Event_Message, callbackparam);
            }
        }

        void OkCallBack()
        {
            // If a socket still exists, the whole RemoteManager is disposed. Otherwise a new
            // game-server connection is requested.
            if (TSingleton<RemoteManager>.GetInstance().gameSocket != null)
            {
                TSingleton<RemoteManager>.GetInstance().Dispose();
            }
            else
            {
               TSingleton<RemoteManager>.GetInstance().ReConnectGameServer();
            }
            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Show();
            // The loading panel stays up for 3 seconds unless _OnConnectGameSuccess stops this
            // coroutine first.
            StartCoroutine(DelayHideLoading(3.0f));
        }

        private IEnumerator DelayHideLoading(float t)
        {
            yield return new WaitForSeconds(t);
            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(string.Empty).Hide();
            // The flag is cleared before the check, so OnGameTimeOut can prompt again. The prompt
            // then repeats every attempt while a reconnect is still needed and the user is logged
            // in.
            bReconnecting = false;
            OnGameTimeOut(null);
        }


        void _OnConnectGameSuccess(object param)
        {
            if (TSingleton<UserData>.GetInstance().UserLoginState)
            {
                if (PlayerUIManager.UIManager.Instance.GetPanelWithType<LoadingPanel>() != null)
                {
                    // The loading panel is hidden only when the user is logged in and the panel
                    // exists.
                    PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(string.Empty).Hide();
                }
            }

            // Cancels a pending DelayHideLoading, so it cannot hide the panel later or prompt
            // again.
            StopAllCoroutines();
            bReconnecting = false;
            TSingleton<RemoteManager>.GetInstance().BWaitHeart = false;
            // Clearing both flags stops the timeout and disconnect handlers from prompting until
            // RemoteManager sets the flags again.
            TSingleton<RemoteManager>.GetInstance().BNeedReconnect = false;
        }

        public void CancelWarn(WarnPlaceType type)
        {
            // Only Gem, Talent and Store have a warning to cancel. Other values do nothing.
            switch (type)
            {
                case WarnPlaceType.Gem:
                    TSingleton<GainWarnManager>.GetInstance().CancelGemWarn();
                    break;
                case WarnPlaceType.Talent:
                    TSingleton<GainWarnManager>.GetInstance().CancelTalentWarn();
                    break;
                case WarnPlaceType.Store:
                    TSingleton<GainWarnManager>.GetInstance().CancelStoreWarn();
                    break;
            }
        }

        private void ShowVersion()
        {
            // When the "Version" label lookup finds a label, it shows the device's version string.
            var lab = this.GetComponent<UILabel>("Version");
            if(lab)
            {
                lab.text = Device.getVersion();
            }
        }
    }
}
