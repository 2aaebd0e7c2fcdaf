/*
 * Runs the pre-match hero selection screen: it lists the player's heroes in a sorted drag list,
 * previews and picks a hero on click, and runs a 60-second timer. Initialize wires child objects,
 * buttons and UI logic events once, and OnDestroy removes the same listeners. Every Show calls
 * ResetPanel, which clears the per-round flags and restarts the timer before the list is rebuilt a
 * frame later. Selection, confirmation and all-confirmed events arrive as UI logic events for both
 * the local player and partners, and they move the panel into the skin view and a final countdown.
 * PvpHeroSelData, UserData slot 0 and the round flags are the state these handlers share.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using xGameUtility;
using xGameEngine.Audio;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.UIScript;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.DataManager.WeaponData;
using PlayerUIManager;


namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Most per-round fields below are restored by ResetPanel on each Show, so values from a
    /// previous match never carry into the next one.
    /// </summary>
    public class SelectHeroPanel1 : NGUIBasePanel
    {
        /// <summary>
        /// Seconds given to the first countdown in ResetPanel; when it reaches zero,
        /// _OnTotalTimeEnd decides between going home and starting the final countdown.
        /// </summary>
        private const int TotalSelectTime = 60;
        private const int SkillNum = 4;
        private const float RigthEdge = 290;

        //左侧英雄选择面板
        public UIPanel heroListPanel;
        //Top/PartnerInfo
        public GameObject objPartnerInfo;
        //Middle/HeroImageBackGround/HeroImage
        public UITexture selectHeroPic;
        // 左边的隊友的頭像
        private GameObject _objPartnerHeroIcon;
       
        // 右边的隊友的頭像
        private UITexture _spHeroIcon_1;


	    // 右下角的按鈕
        private GameObject _objBtnReady;  
        // 右边中部的倒计时
        public UILabel lbCountDownTime;
        //准备按钮
        public UIButton readyButton;
	    //返回按钮
        public GameObject objReturnButton;

        // 英雄符文页
        public ChooseInscriptionPage InsPage;

        // 在点对点模式下，当获取到了两个人的选择结果时，第一个rpc回来的消息处理如下
        private int firstSelectCharID = 0;

        /// <summary>
        /// Becomes true only inside the exit-animation callback, after base.Hide has run, and
        /// ResetPanel sets it back to false; being public, other code can poll it to learn when the
        /// panel has really closed.
        /// </summary>
        public bool IsAnimationEnd = false;

        /// <summary>
        /// Set when the local player's pick is accepted, either by a PvP click or by an own
        /// selection result whose hero is in the list; it gates the confirm request, the timeout
        /// path and the exit clip.
        /// </summary>
        private bool _hasSelectedHero= false;
        /// <summary>
        /// Together with _hasSelectedHero this picks the exit clip, so a player who only received a
        /// server-side selection, without clicking, gets the not-selected exit animation.
        /// </summary>
        private bool _hasClickHeroSel = false;  //点击之后才算选人
        private bool _gameStarted = false;

        /// <summary>
        /// Set to true by the confirm and all-confirmed handlers and cleared by ResetPanel.
        /// </summary>
        private bool _isControlByServer = false;
        /// <summary>
        /// Keeps _ToSelSkin from repeating its UI changes within one round; it is set only once the
        /// hero list object has been hidden.
        /// </summary>
        private bool _isInSkinPanel = false;
        /// <summary>
        /// Makes the body of _CountDownAndStartBattle run once per round, even though the
        /// all-confirmed event, the PvP confirm event and the timeout can each reach it.
        /// </summary>
        private bool _isStartCountDown = false;
        
        /// <summary>
        /// Builds and positions the SelectHeroItem children under _heroItemRoot; it is created once
        /// and reused on each Show.
        /// </summary>
        private DragPanelManager _dragPanelMgr;
        
        private Transform _cachedTrans;
        private Transform _heroItemRoot;    //引用左边的HeroItemRoot
        private GameObject _objheroItemList;

        private GameObject _objMiddleText;
        private UnityEngine.Animation _clickHeroAnim1; // 点击不同英雄进行部分显示层切换
        private UnityEngine.Animation _clickHeroAnim2;// 点击不同英雄进行整个右部切换
        private UnityEngine.Animation _mainAnim;

   
        /// <summary>
        /// Role id whose art is on screen; ResetPanel sets it to -1 so the first click of a round
        /// always shows hero info.
        /// </summary>
        private int _curShowInfoId;

        public GameObject objCanBuyRoot;
        public GameObject objCanNotBuyRoot;
        public StoreItemPriceDisplay priceDisplay;
        public UILabel lbBuyButtonText;

        public GameObject objBuyButton;
       
        /// <summary>
        /// Lets _clickHeroAnim2 play only for the first hero shown after a reset; later selections
        /// play only _clickHeroAnim1.
        /// </summary>
        private bool _firstShowHeroInfo= true;
        /// <summary>
        /// Length of the final countdown in seconds; ResetPanel restores 10, and the all-confirmed
        /// event overwrites it with its int payload.
        /// </summary>
        private int FinalCountDownTime = 10; //强制显示10s
        /// <summary>
        /// Starts each round as true and turns false once the local player clicks a hero the
        /// partner has not taken; while it stays true, the player's own selection result opens the
        /// hero info and the skin view by itself.
        /// </summary>
        private bool _isSelByServer= true;

        /// <summary>
        /// The order matters: InitComponent must run before InitButtonEvent, because the ready
        /// button handler is attached to the object that InitComponent finds.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            //公用逻辑
            InitComponent();
            InitButtonEvent();
            InitListeners();
            ExtraInit();
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitComponent()
        {
            // The paths below must match the prefab hierarchy; Transform.Find returns null for a
            // missing path, and reading .gameObject or .animation from it then throws during
            // Initialize.
            _cachedTrans = transform;
            _heroItemRoot = _cachedTrans.Find("Left/AnimationRoot/HeroIconList/Root");
            _objheroItemList = _cachedTrans.Find("Left/AnimationRoot/HeroIconList").gameObject;
            // The legacy Component.animation shortcut returns the Animation component on each
            // found object.
            _clickHeroAnim1 = _cachedTrans.Find("ClickHeroAnimation1").animation;
            _clickHeroAnim2 = _cachedTrans.Find("ClickHeroAnimation2").animation;
            _mainAnim = animation;
            // The manager takes the item root, so every later list update and click registration
            // works on that root's children.
            _dragPanelMgr = new DragPanelManager(_heroItemRoot);

            _objPartnerHeroIcon = _cachedTrans.Find("Bottom/BottomPanel/PartnerInfo/PartnerHeroIcon_2").gameObject;
    
            _spHeroIcon_1 = _cachedTrans.Find("Bottom/BottomPanel/PartnerInfo/PartnerHeroIcon_1").GetComponent<UITexture>();
            _objBtnReady = _cachedTrans.Find("ClickHeroAnimation2/Right/Button_Ready").gameObject;



            UIHelper.CheckComponent(heroListPanel);
            UIHelper.CheckComponent(objPartnerInfo);
            UIHelper.CheckComponent(objReturnButton);
            UIHelper.CheckComponent(objCanBuyRoot);
            UIHelper.CheckComponent(objCanNotBuyRoot);
            UIHelper.CheckComponent(priceDisplay);
            UIHelper.CheckComponent(lbBuyButtonText);
            UIHelper.CheckComponent(objBuyButton);
        }

        /// <summary>
        /// 初始化按钮的事件
        /// </summary>
        private void InitButtonEvent()
        {
            // Clicks on the ready button lead to OnClickConfirm, which sends the confirm request.
            UIEventListener.Get(_objBtnReady).onClick = OnClickConfirm;
            UIEventListener.Get(objReturnButton).onClick = OnClickReturn;
            UIEventListener.Get(objBuyButton).onClick = OnClickBuy;
        }

        private void InitListeners()
        {
            // Every listener added here has a matching removal in RemoveListeners, which only
            // OnDestroy calls. The panel therefore keeps receiving events while hidden, and
            // several handlers check IsActive or the game state first.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.ILogicEvent_REQUEST_SELECT_HERO_RESULT, _OnNotifySelectHeroResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.ILogicEvent_SELECT_HERO_CONFIRM_RESULT, _OnNotifySelectHeroConfirmResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.ILogicEvent_PvpSelectAllResult, _OnNotifyConfirmSelHeroAllResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.ILogicEvent_PveSELECT_HERO_CONFIRM_RESULT, _OnNotifyPveSelectHeroConfirmResult);

            // Purchase results come through a separate callback registry in GameStoreStrategy
            // rather than through the UI logic events.
            GameStoreStrategy.AddBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
            // The disconnect and reconnect-as-defeat events share one handler, which casts its
            // payload to SocketManagerType, so both events must carry that type.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.ILogicEvent_SocketDisconnect, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.ILogicEvent_RECONNECT_AS_DEFEAT, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.ILogicEvent_RequestCombatResult, _OnNotifyRequestCombatResult);
        }

        /// <summary>
        /// Must remove exactly the delegates added in InitListeners; a listener left behind would
        /// keep calling into a destroyed panel.
        /// </summary>
        private void RemoveListeners()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.ILogicEvent_REQUEST_SELECT_HERO_RESULT, _OnNotifySelectHeroResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.ILogicEvent_SELECT_HERO_CONFIRM_RESULT, _OnNotifySelectHeroConfirmResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.ILogicEvent_PvpSelectAllResult, _OnNotifyConfirmSelHeroAllResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.ILogicEvent_PveSELECT_HERO_CONFIRM_RESULT, _OnNotifyPveSelectHeroConfirmResult);

            GameStoreStrategy.RemvoeBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.ILogicEvent_SocketDisconnect, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.ILogicEvent_RECONNECT_AS_DEFEAT, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.ILogicEvent_RequestCombatResult, _OnNotifyRequestCombatResult);
        }
        private void ExtraInit()
        {
            
        }
	    /// <summary>
	    /// ResetPanel must come before UpdateOwnedHero. Its RestartCountDown calls
	    /// StopAllCoroutines, which would cancel the one-frame-deferred list rebuild if that had
	    /// already started.
	    /// </summary>
	    private void InitWhenShow()
        {
            ResetPanel();
            
            AdjustClipSize();
            
            UpdateOwnedHero();
         
        }

        /// <summary>
        /// In LocalPvp without a near-field connection, the panel is deactivated and showing waits
        /// for the MatchWaitPanel callback to call _Show; otherwise it shows at once. The hero list
        /// is reactivated on both paths because _ToSelSkin hides it during a round.
        /// </summary>
        public override void Show()
        {
            ThirdPtfMgr.Instance.HideToolBar();

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.LocalPvp && !TSingleton<NearFieldManager>.GetInstance().IsConnected())
            {
                gameObject.SetActive(false);
                UIHelper.WaitPanelCallback<MatchWaitPanel>(_Show);
            } 
            else
            {
                base.Show();
                InitWhenShow();
            }
            _objheroItemList.SetActive(true);
        }
        
        /// <summary>
        /// The callback removes itself first so that a single match-wait notification shows the
        /// panel only once.
        /// </summary>
        private void _Show()
        {
            UIHelper.RemoveWaitPanelCallback<MatchWaitPanel>(_Show);
            base.Show();
            InitWhenShow();
        }
        /// <summary>
        /// Returns true at once, but base.Hide is delayed until the exit animation ends, so the
        /// panel stays on screen while the clip plays. firstSelectCharID goes back to 0 so the next
        /// round assigns the partner icon slots from scratch.
        /// </summary>
        public override bool Hide()
        {
            //清空当前已经被选中的英雄
            TSingleton<PvpHeroSelData>.GetInstance().ClearData();

            HideAfterAnimation();
            objCanBuyRoot.SetActive(false);
            objCanNotBuyRoot.SetActive(false);
            firstSelectCharID = 0;

            // Closes any purchase confirmation and any check dialog still open, so they are not
            // left behind once the panel is gone.
            PlayerUIManager.UIManager.Instance.GetPanel<StoreBuyConfirmPanel>(UIDefine.StoreBuyConfirmPanel).Hide();
            if (PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).IsActive)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).Hide();
            }
        
            return true;
        }

        /// <summary>
        /// Picks the exit clip from the two selection flags. For example, a player who clicked only
        /// heroes the partner already held has _hasClickHeroSel true but _hasSelectedHero false and
        /// gets the not-selected clip.
        /// </summary>
        private void HideAfterAnimation()
        {
            //播放退幕动画          
            if (_hasSelectedHero && _hasClickHeroSel)
            {          
                _mainAnim.Play("ExitAnim_HasSelectedHero");
                
            }else
            {          
                _mainAnim.Play("ExitAnim_DidNotSelectHero");
               
            }
            //动画播放结束之后，才能隐藏界面
            StartCoroutine(UIHelper.WaitAnimationEnd(_mainAnim, () =>
            {
                base.Hide();
                IsAnimationEnd = true;
                print("select hero base.hide");
                
                return;
            }, 3f));
        }
      
        protected override void OnDestroy()
        {
            RemoveListeners();
            base.OnDestroy();
        }

        /// <summary>
        /// 点击选择英雄加载相关信息事件
        /// </summary>
        /// <param name="go"></param>
        private void OnClickHero(GameObject go)
        {
            _hasClickHeroSel = true;
            SelectHeroItem selectHeroItem = go.GetComponent<SelectHeroItem>();

            int beSelectHeroId= selectHeroItem.CurHeroRoleId;
           
            // Clicking the same hero again does not replay the info animations or reload its
            // picture.
            if (_curShowInfoId != beSelectHeroId)
            {
                _curShowInfoId = beSelectHeroId;
                ShowHeroInfo(_curShowInfoId);
            }

            // Only the first skin returned for the hero supplies the selection voice; if the
            // enumerator is empty, no sound plays and any current sound keeps playing.
            IEnumerator skinsData = TSingleton<HeroSkinsDataManager>.GetInstance().GetSkinsDataByHeroID(beSelectHeroId);
            if (skinsData.MoveNext())
            {
                TSingleton<AudioController>.GetInstance().StopAudioSound();
                TSingleton<AudioController>.GetInstance().PlayAudio((skinsData.Current as HeroSkinsData).SelectVoice);
            }
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxx");
            // A hero already held by the partner can still be previewed and heard, but it is never
            // selected.
            if (!TSingleton<PvpHeroSelData>.GetInstance().IsSelByPartner(beSelectHeroId))
            {
                 Debug.Log("xxxxxxxxxxxxxxxxx");
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Pvp)
                {
                    _hasSelectedHero = true;
                    _objBtnReady.SetActive(true);
                    // Slot 0 of selectedheroList holds the local player's hero; the player's own
                    // selection result writes the same slot.
                    TSingleton<UserData>.GetInstance().selectedheroList[0] = selectHeroItem.CurHeroRoleId;
                }
                
                if (!TSingleton<NearFieldManager>.GetInstance().IsConnected())
                {
                    //客户端本地测试
                    IEnumerator heroes = TSingleton<UserData>.GetInstance().FinderHeroByFun(hero => hero.hero_id == beSelectHeroId);
                    heroes.MoveNext();
                }
                // After a manual pick, the player's own server result no longer opens the info and
                // skin view by itself.
                _isSelByServer = false;
            }    
        }

        /// <summary>
        /// With a selection, this locks the ready button and hero colliders and raises the confirm
        /// event with the local charId; without one, it shows message 420. In PvP, the skin view
        /// opens either way, because that check sits outside the selection branch.
        /// </summary>
        private void OnClickConfirm(GameObject go)
        {
            if (_hasSelectedHero)
            {
                SetReadyButtonState(false);
                SetClickHeroOperation(false);

                stSelectHeroParam selectHeroParam  = new stSelectHeroParam();
                selectHeroParam.CharId = TSingleton<UserData>.GetInstance().charId;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ILogicEvent_SELECT_HERO_CONFIRM, selectHeroParam);
            } 
            else
            {        
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(420), MessageTipType.Default);
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Pvp)
            {
                _ToSelSkin();
            }
        }

        /// <summary>
        /// Nothing leaves the panel until the player accepts the check dialog, which then calls
        /// ReturnBack.
        /// </summary>
        private void OnClickReturn(GameObject go)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(421), ReturnBack, MessageTipType.Default);
        }
        private void OnClickBuy(GameObject go)
        {
        }

        /// <summary>
        /// Used as the OK action of the disconnect message: it leaves the screen first and then
        /// reconnects to the publish server.
        /// </summary>
        private void OkCallBack()
        {
            ReturnBack();
            TSingleton<RemoteManager>.GetInstance().ConnectPublishServer();
        }

        /// <summary>
        /// In the Pvp and LocalPvp modes every branch changes to HomeState, and other modes do not
        /// change state here. When a near-field link exists, the proxy char id is set back to 0
        /// whatever the mode.
        /// </summary>
        private void ReturnBack()
        { 
            // Restores the third-party toolbar that Show hid.
            ThirdPtfMgr.Instance.ShowToolBar(2, true);
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Pvp)
            {
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.HomeState);
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.LocalPvp)
            {
                //局域网
                if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
                {
                    TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.HomeState);
                }
                else
                {
                    TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.HomeState);
                }
            }

            if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
            {
                TSingleton<NearFieldServer>.GetInstance().SetProxyCharId(0);
            }     
        }

        /// <summary>
        /// Restores all per-round state for a new Show. The countdown restart here also stops every
        /// other coroutine this panel started.
        /// </summary>
        private void ResetPanel()
        {
            _firstShowHeroInfo = true;
            _hasSelectedHero = false;
            _hasClickHeroSel = false;
            _gameStarted = false;
            _curShowInfoId = -1;

            RestartCountDown(TotalSelectTime, _OnTotalTimeEnd);
            ClearSelectItem();
            SetReadyButtonState(true);
            SetClickHeroOperation(true);
            // Only PvP rounds offer a return button.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Pvp)
            {
                objReturnButton.SetActive(true);
            }
            else
            {
                objReturnButton.SetActive(false);
            }

            if (InsPage)
                InsPage.Show();

            _isControlByServer = false;
            FinalCountDownTime = 10; //强制显示10s
            _isSelByServer = true;
            _isInSkinPanel = false;
            _isStartCountDown = false;
            // The ready button stays hidden until a selection is accepted by a click or by the
            // player's own selection result.
            _objBtnReady.SetActive(false);
            IsAnimationEnd = false;

            // The combat weapon choice is cleared to 0 at the start of each round.
            TSingleton<UserData>.GetInstance().WeaponData.CurCombatSelectWeaponID = 0;
        }

        /// <summary>
        /// NGUI reads baseClipRegion as center x, center y, width and height. In single mode the
        /// center y is -251 with height 622, so the list spans 60 down to -562. In team mode it is
        /// -218 with height 556, spanning 60 down to -496. The top edge stays at 60 and the bottom
        /// rises by 66 units to make room for the partner info.
        /// </summary>
        private void AdjustClipSize()
        {
            bool isSinglePlayer = TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.Single;
            if (isSinglePlayer)
            {
                objPartnerInfo.SetActive(false);
                heroListPanel.baseClipRegion = new Vector4(heroListPanel.baseClipRegion.x, -251f, heroListPanel.baseClipRegion.z, 622f);
            }
            else
            {
                objPartnerInfo.SetActive(true);
                // Both partner icons start hidden and are shown by _OnNotifySelectHeroResult once
                // a partner's selection arrives.
                _objPartnerHeroIcon.SetActive(false);
                _spHeroIcon_1.gameObject.SetActive(false);
                heroListPanel.baseClipRegion = new Vector4(heroListPanel.baseClipRegion.x, -218f, heroListPanel.baseClipRegion.z, 556f);
            }
        }

        /// <summary>
        /// StopAllCoroutines ends every coroutine on this component, not only the previous
        /// countdown, so only one timer ever runs.
        /// </summary>
        private void RestartCountDown(int initTime, System.Action onCountDownEnd)
        {
            StopAllCoroutines();
            StartCoroutine(_RestartCountDown(initTime, onCountDownEnd));
        }

        /// <summary>
        /// Shows each whole second from initTime down to 0 inclusive, waiting one second between
        /// values, and then calls the callback if it is not null. For example, initTime 3 shows 3,
        /// 2, 1 and 0 over three seconds and then calls it; an initTime below zero skips the loop
        /// and calls it at once.
        /// </summary>
        private IEnumerator _RestartCountDown(int initTime, System.Action onCountDownEnd)
        {
            int curTime = initTime;
            
            while (curTime >= 0)
            {
                if (lbCountDownTime != null)
                {
                // 将秒数转换成毫秒数
                    lbCountDownTime.text = TimerFun.getStopwatchString(curTime * 1000);
                }
                
                if (curTime == 0)
                {
                    break;
                }

                yield return new WaitForSeconds(1.0f);
                curTime -= 1;
            }

            if (onCountDownEnd != null)
            {
                onCountDownEnd();
            }
        }

        /// <summary>
        /// 清除已经被选中的英雄
        /// </summary>
        private void ClearSelectItem()
        {
            // BroadcastMessage reaches the root and every descendant; DontRequireReceiver keeps it
            // from logging errors for objects that lack the handler.
            _heroItemRoot.BroadcastMessage("OnNotifyCancelSelect", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The ready button reference may be unassigned, in which case this does nothing.
        /// </summary>
        private void SetReadyButtonState(bool isEnabled)
        {
            if (readyButton == null)
            {
                return;
            }
            readyButton.isEnabled = isEnabled;
        }

        /// <summary>
        /// Turns the colliders of the direct children on or off, which blocks or allows hero
        /// clicks. Each child needs a collider, because a missing one returns null here and then
        /// throws.
        /// </summary>
        private void SetClickHeroOperation(bool isEnabled)
        {
            for (int i = 0; i < _heroItemRoot.childCount; ++i)
            {
                _heroItemRoot.GetChild(i).collider.enabled = isEnabled;
            }
        }

        private void ResetMiddleText()
        {
            _objMiddleText.SetActive(true);
        }

        private void HideMiddleText()
        {
        }

        /// <summary>
        /// The whole right side slides in only on the first call after a reset; later calls play
        /// only the partial switch animation.
        /// </summary>
        private void ShowHeroInfo(int heroRoleId)
        {
            // 第一次选择英雄时，不要使用既成的Animation
            if (_firstShowHeroInfo)
            {
                _clickHeroAnim2.Play();
                _firstShowHeroInfo = false;
            }
            _clickHeroAnim1.Play();

            SetHeroPicture(heroRoleId);
            SetHeroDescription(heroRoleId);
        }

        /// <summary>
        /// The picture arrives through a callback, so the texture can change after this method
        /// returns.
        /// </summary>
        private void SetHeroPicture(int heroRoleId)
        {
            int skinID = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroRoleId);

            HeroPictureManager.Instance.GetHeroSkinPicture(skinID, (t) =>
            {
                selectHeroPic.mainTexture = t;
            }
            );
        }

        private void SetHeroDescription(int heroRoleId)
        {
        }

        /// <summary>
        /// 动态刷新拥有的英雄
        /// </summary>
        private void UpdateOwnedHero()
        {
            StartCoroutine(_UpdateOwnedHero());
        }

        /// <summary>
        /// 抽象的英雄排序规则，便于后期维护
        /// </summary>
        private static List<int> SortHero()
        {
            List<int> sortedHeroList = new List<int>();
           

            List<CharHeroData> allowHeroList = TSingleton<UserData>.GetInstance().heroList.OrderBy(heroData => heroData.hero_id).ToList();
           
            List<CharHeroData> beStealList = new List<CharHeroData>();
            List<CharHeroData> normalList = new List<CharHeroData>();
            List<CharHeroData> freeList = new List<CharHeroData>();

            for (int i = 0; i < allowHeroList.Count; ++i)
            {
                if (IsFreeHero(allowHeroList[i].hero_id))
                {
                    freeList.Add(allowHeroList[i]);
                    continue;
                }

                if (allowHeroList[i].hero_useTimes == 0)
                {
                    beStealList.Add(allowHeroList[i]);
                    continue;   
                }
                normalList.Add(allowHeroList[i]);
                
            }

            //对正常出场的英雄按照出场率进行排序
            normalList.Sort((item1, item2) => item2.hero_useTimes - item1.hero_useTimes);

            //按照策划的需求，把未出场率的英雄添加到最前面，把免费英雄添加到最后面
        
            for (int i = 0; i < beStealList.Count; ++i)
            { 
                sortedHeroList.Add(beStealList[i].hero_id);
            }

            for (int i = 0; i < normalList.Count; ++i)
            {
                sortedHeroList.Add(normalList[i].hero_id);
              
            }

            for (int i = 0; i < freeList.Count; ++i)
            {
                sortedHeroList.Add(freeList[i].hero_id);
            }
          
            return sortedHeroList;
        }
        //免费英雄ID列表
        private static int[] FreeHeros = { 211,  214,};
        private static bool IsFreeHero(int heroRoleId)
        {
            return FreeHeros.Contains(heroRoleId);
        }

        /// <summary>
        /// Waits for the end of the frame, rebuilds the items from the sorted ids, resets the
        /// scroll position and then binds the clicks. Binding must come last because it uses
        /// whatever children exist under the root at that moment.
        /// </summary>
        private IEnumerator _UpdateOwnedHero()
        {
            yield return new WaitForEndOfFrame();
            List<int> sortedHeroList = SortHero();
            _dragPanelMgr.UpdateItems<int>("SelectHeroItem",sortedHeroList);
            _dragPanelMgr.ResetPanelPosition();

            RegisterClickHeroEvent();
        }
    
        /// <summary>
        /// Waits 0.2 seconds and then asks the drag manager to refresh its items.
        /// </summary>
        private IEnumerator DelayFreshUI()
        {
            yield return new WaitForSeconds(0.2f);
            _dragPanelMgr.FreshUI();
        }
        /// <summary>
        /// 给创建的每个可select的英雄注册点击事件
        /// </summary>
        private void RegisterClickHeroEvent()
        {
            if (_heroItemRoot == null)
            {
                return;
            }
            print(_heroItemRoot.childCount);
            for (int i = 0; i < _heroItemRoot.childCount; i++)
            {
                UIEventListener.Get(_heroItemRoot.GetChild(i).gameObject).onClick = OnClickHero;
            }
          
        
        }
     
        /// <summary>
        /// Searches the direct children one by one for the first SelectHeroItem with a matching
        /// role id; it returns null when none matches or the root is missing.
        /// </summary>
        private SelectHeroItem _GetHeroItem(int roleId)
        {
            if (_heroItemRoot == null)
            {
                return null;
            }

            for (int i = 0; i < _heroItemRoot.childCount; ++i)
            {
                SelectHeroItem item = _heroItemRoot.GetChild(i).gameObject.GetComponent<SelectHeroItem>();
                
                if (item && item.CurHeroRoleId == roleId)
                {    
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 同步选人消息
        /// </summary>
        /// <param name="param"></param>
        private void _OnNotifySelectHeroResult(object param)
        {
            Debug.Log("_OnNotifySelectHeroResult");
            int charId =   (int)param;
            //如果接收到的消息是对手的选择，隊友选择好了一个英雄后广播，对应操作
            if (charId != TSingleton<UserData>.GetInstance().charId)
            {
                PvpHeroSelData.HeroSelInfo heroInfo = TSingleton<PvpHeroSelData>.GetInstance().GetHeroSelRoleInfo(charId);

                if (heroInfo != null)
                {
                    //确保第一个人发的消息不会被第二个人发的消息覆盖
                    if (firstSelectCharID <= 0)
                    {
                        firstSelectCharID = charId;
                    }

                    if (firstSelectCharID != charId)
                    {
                        UITexture partnerIcon = _objPartnerHeroIcon.GetComponent<UITexture>();
                        //获取对应的TileTexture贴图
                        HeroPictureManager.Instance.GetHeroHeadTexture2(heroInfo.newRoleId, (heroTexture) =>
                        {
                            partnerIcon.mainTexture = heroTexture;
                        });
                        partnerIcon.color = Color.gray;
                        
                        // GameObject.active is the older Unity form of the active check that the
                        // other branch makes with activeSelf.
                        if (!_objPartnerHeroIcon.active)
                           _objPartnerHeroIcon.SetActive(true);
                            
                    }
                    else
                    {
                        if (_spHeroIcon_1 != null)
                        {
                            HeroPictureManager.Instance.GetHeroHeadTexture2(heroInfo.newRoleId, (heroTexture) =>
                            {
                                _spHeroIcon_1.mainTexture = heroTexture;
                            });
                            _spHeroIcon_1.color = Color.gray;
                            GameObject spIcon_1 = _spHeroIcon_1.gameObject;
                            if (!spIcon_1.activeSelf)
                            spIcon_1.SetActive(true);
                        }
                      
                    }
                    if (heroInfo.newRoleId != -1)
                    {
                        SelectHeroItem item = _GetHeroItem(heroInfo.newRoleId);
                    }

                    if (heroInfo.oldRoleId != -1)
                    {
                        SelectHeroItem item = _GetHeroItem(heroInfo.oldRoleId);
                    }
                }
                
            }//如果接收到的是玩家自己的消息
            else
            {
                int newRoleId = TSingleton<PvpHeroSelData>.GetInstance().mySelRoleId;

                // The id is written to slot 0 even when it is zero or negative.
                TSingleton<UserData>.GetInstance().selectedheroList[0] = newRoleId;

                // A positive id makes the pick valid only when that hero is in the current list;
                // the ready button appears only in that case.
                if (newRoleId > 0)
                {
                    if (_heroItemRoot == null)
                    {
                        return;
                    }
                    SelectHeroItem selectedRoleItem = null;
                    for (int i = 0; i < _heroItemRoot.childCount; ++i)
                    {
                        selectedRoleItem = _heroItemRoot.GetChild(i).GetComponent<SelectHeroItem>();
                        if (selectedRoleItem && selectedRoleItem.CurHeroRoleId == newRoleId)
                        {
                            _hasSelectedHero = true;
                            _objBtnReady.SetActive(true);
                            break;
                        }
                    }
                    
                    // The shown id changes even when no list item matched, so the info shown below
                    // follows the server's choice.
                    _curShowInfoId = newRoleId;
                }
                
                // Only while the player has not clicked a hero this round: the server's pick is
                // shown and the panel moves straight to the skin view.
                if (_isSelByServer)
                {
                    ShowHeroInfo(_curShowInfoId);
                    _ToSelSkin();
                }
                    

            }

        }

        /// <summary>
        /// Acts only when the combat mode is Pvp; then it starts the final countdown.
        /// </summary>
        private void _OnNotifyPveSelectHeroConfirmResult(object param)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Pvp)
            {
                _isControlByServer = true;
                _CountDownAndStartBattle();
            }
        }
        /// <summary>
        /// For other players, the icon slot is found with the same firstSelectCharID rule as in the
        /// selection handler, and its tint turns white to mark confirmation. For the local player,
        /// it moves to the skin view.
        /// </summary>
        private void _OnNotifySelectHeroConfirmResult(object param)
        {
            int charId = (int)param;

            //如果接收到的消息是对手的选择确认消息
            if (charId != TSingleton<UserData>.GetInstance().charId)
            {
                //选择信息
                PvpHeroSelData.HeroSelInfo heroInfo = TSingleton<PvpHeroSelData>.GetInstance().GetHeroSelRoleInfo(charId);

                if (heroInfo != null)
                {
                    // 确保第一个人发来的消息不会被第二个人发来的消息覆盖
                    if (charId != firstSelectCharID)
                    {
                        this._objPartnerHeroIcon.GetComponent<UITexture>().color = Color.white;
                    }
                    else
                    {
                        if (_spHeroIcon_1 != null)
                        {
                            this._spHeroIcon_1.color = Color.white;
                        }

                    }
                }
            }
            else
            {
                _ToSelSkin();
            }
        }


        /// <summary>
        /// Does nothing outside the SelectHero state. On its first call in a round it disables
        /// ready and hides the return button and the hero list; if the list object is missing, the
        /// flag stays false and later calls repeat the button changes.
        /// </summary>
        private void _ToSelSkin()
        {
            if (TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.SelectHero)
            {
                return;
            }

            if (!_isInSkinPanel)
            {
                SetReadyButtonState(false);
                if (objReturnButton!= null)
                {
                    objReturnButton.SetActive(false);
                }
               
                if (_objheroItemList != null)
                {
                    _objheroItemList.SetActive(false);
                    _isInSkinPanel = true;
                }
                
            }
        }
        /// <summary>
        /// The int payload sets the length of the final countdown in seconds, which must be stored
        /// before _CountDownAndStartBattle reads it.
        /// </summary>
        private void _OnNotifyConfirmSelHeroAllResult(object param)
        {
            Debug.Log("_OnNotifyConfirmSelHeroAllResult");

            FinalCountDownTime = (int)param;
            _isControlByServer = true;

            _CountDownAndStartBattle();
        }
        
        /// <summary>
        /// Sets up and starts level loading directly, with no final countdown.
        /// </summary>
        private void _OnNotifyPVPInit(object param)
        {  
            Debug.Log("_OnNotifyPVPInit");
            _StartBattle();
        }

        /// <summary>
        /// Results that arrive while the panel is inactive in the hierarchy are dropped at once.
        /// </summary>
        private void _OnNotifyBuyItemResult(int id, ErrorData errorData, int iCount)
        {   
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
        }
        /// <summary>
        /// A message appears only when the panel is active, the game is not at home and the lost
        /// socket is the PvP game socket; its OK button calls OkCallBack.
        /// </summary>
        private void _OnNotifySocketDisconnect(object param)
        {
            if (IsActive && TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.HomeState
                && (SocketManagerType)param == SocketManagerType.PVP_GAME_SOCKET_MANAGER)
            {
                MessageCallBackParam msg = new MessageCallBackParam();
                msg.message = UIHelper.getString(419);
                msg.callback = OkCallBack;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ILogicEvent_ShowMessagePanel, msg);
            }
        }

        /// <summary>
        /// The payload must be a string, and any comma in it sends an active panel home. For
        /// example, "1,2" calls ReturnBack while "ok" is ignored.
        /// </summary>
        private void _OnNotifyRequestCombatResult(object param)
        {
            string message = (string)param;
            int id = message.IndexOf(",");

            if (id != -1 && IsActive)
            {
                ReturnBack();
            }      
        }

        /// <summary>
        /// The payload is a store id. A non-int payload is logged and ignored. A HERO item maps
        /// directly to its hero; a SKIN item maps through its skin data. An unknown item leaves the
        /// hero art alone and shows the cannot-buy info without a price.
        /// </summary>
        private void OnSkinItemSelected(object param)
        {
            // Store selections that arrive outside the SelectHero state are ignored.
            if (TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.SelectHero)
            {
                return;
            }

            int storeID = 0;
            try
            {
                storeID = (int)param;
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
                return;
            }
           
            // An unknown store id stops here, before any art or price changes.
            StoreItem skinStoreItem = TSingleton<GameStoreDataManager>.GetInstance().GetData(storeID);
            if (skinStoreItem == null)
            {
                return;
            }

            int heroRoleId = 0;
            if (skinStoreItem.Beloning == StoreItem.BelongingType.HERO)
            {  
                heroRoleId = skinStoreItem.ItemID;
            }
            else if (skinStoreItem.Beloning == StoreItem.BelongingType.SKIN)
            {
                // 如果出现任何异常 就会返回NULL
                HeroSkinsData skinData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(skinStoreItem.ItemID);
                if (skinData != null)
                {
                    heroRoleId = skinData.HeroID;
                }
            }

            // 找到相应的英雄
            if (heroRoleId > 0)
            {
                // 显示相应英雄的图片和技能
                SetHeroPicture(heroRoleId);
                SetHeroDescription(heroRoleId);
            }
            // The price and ownership info update even when no hero id could be found, which
            // leaves the current hero art on screen.
            UpdateSkinPrice(skinStoreItem);
        }
  
        /// <summary>
        /// Sets the buy label and ownership info, and for owned heroes or skins applies a skin id.
        /// An owned skin uses its own id, while an owned hero uses its first skin of type 1, or 0
        /// when it has none. Outside Pvp the id goes out as a change-skin request; in Pvp it is
        /// stored in slot 0 of selectedheroListskin.
        /// </summary>
        private void UpdateSkinPrice(StoreItem skinStoreItem)
        {
            if (skinStoreItem == null)
            {
                return;
            }
           
            // 刷新皮肤的价值相关信息
            bool hasOwnedInfo = false;
            if (skinStoreItem.Beloning == StoreItem.BelongingType.HERO)
            {
                // 判断是否拥有该英雄
                IEnumerator ownedHeroes = TSingleton<UserData>.GetInstance().FinderHeroByFun(hero => hero.hero_id == skinStoreItem.ItemID);
                // Ownership of a hero means FinderHeroByFun yields at least one match.
                hasOwnedInfo = ownedHeroes.MoveNext();

                lbBuyButtonText.text = UIHelper.getString(422);

            }
            else if (skinStoreItem.Beloning == StoreItem.BelongingType.SKIN)
            {
                // 判断是否拥有该皮肤
                int ownedSkinID = TSingleton<UserData>.GetInstance().GetAllSkins().Find(skinID => skinID == skinStoreItem.ItemID);
                if (ownedSkinID > 0)
                {
                    hasOwnedInfo = true;
                }

                lbBuyButtonText.text = UIHelper.getString(423);
            }
            else
            {
                // 不合法的道具类型表明策划没有完全理解功能需求
                lbBuyButtonText.text = UIHelper.getString(107);
            }

            // Items of an unknown type show the owned tip here and return before the price is
            // shown. Hero and skin items reach the code below.
            if (skinStoreItem.Beloning != StoreItem.BelongingType.HERO && skinStoreItem.Beloning != StoreItem.BelongingType.SKIN)
            {
                // 显示无法购买的原因
                objCanBuyRoot.SetActive(false);
                objCanNotBuyRoot.SetActive(true);
                transform.Find("PriceInfo/CanNotBuyRoot/OwnedTips").GetComponent<UILabel>().text = UIHelper.getString(106);
                transform.Find("PriceInfo/CanNotBuyRoot/CanNotBuyReason").gameObject.SetActive(false);
                return;
            }
            else
            {

                // 拥有该英雄
                transform.Find("PriceInfo/CanNotBuyRoot/OwnedTips").GetComponent<UILabel>().text = UIHelper.getString(424);
                transform.Find("PriceInfo/CanNotBuyRoot/CanNotBuyReason").gameObject.SetActive(true);

                // Only owned items change the applied skin; unowned ones only get price info
                // below.
                if (hasOwnedInfo)
                {
                    int heroSkinID = 0;
                    if (skinStoreItem.Beloning == StoreItem.BelongingType.SKIN)
                    {
                        heroSkinID = skinStoreItem.ItemID;
                    }
                    else
                    {
                        int heroRoleID = skinStoreItem.ItemID;

                        // 找到对应的普通皮肤
                        IEnumerator skins = TSingleton<HeroSkinsDataManager>.GetInstance().GetSkinsDataByHeroID(heroRoleID);
                        while (skins.MoveNext())
                        {
                            HeroSkinsData data = skins.Current as HeroSkinsData;
                            if (data == null)
                            {
                                continue;
                            }

                            // 找到普通皮肤
                            if (data.SkinType == 1)
                            {
                                heroSkinID = data.ID;
                                break;
                            }
                        }
                    }

                    // Outside Pvp the change goes out as a request event; in Pvp the id is only
                    // stored locally in slot 0.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.Pvp)
                    {
                        
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ILogicEvent_RequestChangeHeroSkin, heroSkinID);
                    }
                    else
                    {
                        TSingleton<UserData>.GetInstance().selectedheroListskin[0] = heroSkinID;
                    }
                    
                }
               
            }

            // 显示道具的价格信息
            priceDisplay.ShowPriceInfo(skinStoreItem.Beloning, skinStoreItem.ItemID);
        }

        /// <summary>
        /// Can be reached from the confirm events and from the timeout, but it does its work only
        /// once per round and only in the SelectHero state. It locks all choices, moves to the skin
        /// view, commits and saves the current inscription page, then restarts the timer with
        /// FinalCountDownTime and no end callback.
        /// </summary>
        private void _CountDownAndStartBattle()
        {
            if (TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.SelectHero)
            {
                return;
            }
            if (!_isStartCountDown)
            {
                _gameStarted = true;
                objReturnButton.SetActive(false);
                SetReadyButtonState(false);
                SetClickHeroOperation(false);

                _ToSelSkin();

                if (InsPage != null)
                {
                    TSingleton<selneRo.GameLogic.Others.InscriptionSystem.InscriptionSystem>.GetInstance().ChooseInscriptionPage(InsPage.CurrentPageID);
                    // The page id is saved as a float under the key "ChooseInscriptionPage".
                    TSingleton<SystemSettingManager>.GetInstance().SaveSetting("ChooseInscriptionPage", (float)InsPage.CurrentPageID);
                }

                RestartCountDown(FinalCountDownTime, null);
                _isStartCountDown = true;
            }
        }

        /// <summary>
        /// Selects the loading level by combat mode, sets LocalBattleState as the view after
        /// loading, and then enters the loading state.
        /// </summary>
        private void _StartBattle()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Pvp)
            {
                LoadingLevelConfig.loadingLevel = "FIRE";
            }
            else
            {
                LoadingLevelConfig.loadingLevel = "ICE";
            }         
            LoadingLevelConfig.to_view = GameState.LocalBattleState;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.LoadingLevelState);
        }
        
        /// <summary>
        /// With no accepted hero, the timeout sends the player home. Otherwise it starts the final
        /// countdown in Pvp or when a near-field link exists; if both hold, the second call does
        /// nothing because of _isStartCountDown.
        /// </summary>
        private void _OnTotalTimeEnd()
        {
            if (!_hasSelectedHero)
            {
                //时间到，如果peer检测没有英雄， 就直接返回主页
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.HomeState);
            }
            else
            {
               if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Pvp)
                {
                     _CountDownAndStartBattle();
                }
               if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
               {
                
                       _CountDownAndStartBattle();
               }
            }
        }

        /// <summary>
        /// Follows the same state check, int cast and store lookup as OnSkinItemSelected, but for
        /// weapons.
        /// </summary>
        private void OnWeaponItemSelected(object param)
        {
            if (TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.SelectHero)
            {
                return;
            }

            int storeID = 0;
            try
            {
                storeID = (int)param;
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
                return;
            }
          
            StoreItem weaponStoreItem = TSingleton<GameStoreDataManager>.GetInstance().GetData(storeID);
            if (weaponStoreItem == null)
            {
                return;
            }

            UpdateWeaponPrice(weaponStoreItem);
        }

        /// <summary>
        /// Outside Pvp the weapon is requested at once through WeaponHelper; in Pvp the id is only
        /// stored as the combat weapon, and ResetPanel clears it to 0.
        /// </summary>
        private void UpdateWeaponPrice(StoreItem weaponStoreItem)
        {
            if (weaponStoreItem == null)
            {
                return;
            }

            int wpID = weaponStoreItem.ItemID;

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.Pvp)
            {
                WeaponHelper.RequestSetHeroWeapon(wpID);
            }
            else
            {
                TSingleton<UserData>.GetInstance().WeaponData.CurCombatSelectWeaponID = wpID;
            }

            lbBuyButtonText.text = UIHelper.getString(425);

            // 显示道具的价格信息
            priceDisplay.ShowPriceInfo(weaponStoreItem.Beloning, weaponStoreItem.ItemID);
        }
       
        /// <summary>
        /// If an XDataSelectHeroPanel sits on the same object, this component takes its enabled
        /// state before base.Awake runs.
        /// </summary>
        protected override void Awake()
        {
            XDataSelectHeroPanel component = GetComponent<XDataSelectHeroPanel>();
            if (component != null)
            {
                enabled = component.enabled;
            }
        
            base.Awake();
        }
    }
}
