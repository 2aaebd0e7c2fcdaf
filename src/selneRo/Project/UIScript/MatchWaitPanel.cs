/*
 * Runs the matchmaking wait panel. On Show it resets the ready slots for the current player-count
 * mode, shows the estimated wait, starts a one-second elapsed-time counter and plays a sound.
 * Event listeners are registered once in Initialize. They answer cancel, group-exit, disconnect
 * and player-status events, mostly by returning to the hall state, and a combat-connect event
 * starts a repeating heartbeat coroutine. The combat manager's ConnectedNum value lights the blue
 * ready indicators and hides the cancel button. Hide stops every coroutine, while the listeners
 * stay registered until OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.UILogic.GameHallLogic;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using xGameEngine.Audio;
using xGameUtility;
using UILogicEventDefine = selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent;

namespace selneRo.Project.UIScript

{
    public class MatchWaitPanel : NGUIBasePanel
    {
        #region 私有成员变量

        /// <summary>
        /// Elapsed seconds since the last Show; written only through CurrentWaitTime so the time
        /// label stays in step.
        /// </summary>
        private int _currentWaitTime;

        private UILabel _lbPreWaitTime;

        private UILabel _lbTime;

        private GameObject _btnCancel;

        private GameObject _readyRoot;
        /// <summary>
        /// Six slot objects, index 0..5, found as children Ready01..Ready06; _readyBlue holds each
        /// slot's BlueLight child at the same index.
        /// </summary>
        private GameObject[] _ready;
        private GameObject[] _readyBlue;
        /// <summary>
        /// Its width is set to the horizontal distance between the outermost visible slots.
        /// </summary>
        private UISprite backLine;
        #endregion 私有成员变量


        /// <summary>
        /// Set true in Show after the ready slots are reset, false in Hide; read through IsShowing.
        /// </summary>
        private bool _isShowing;

        public MatchWaitPanel()
        {
        }

        public override void Show()
        {
            base.Show();

            UpdateReadyInfo();


            _isShowing = true;

            // ShowCurrentWaitTime calls StopAllCoroutines first, so a heartbeat coroutine started
            // before this Show is stopped here.
            ShowPreWaitTime();
            ShowCurrentWaitTime();


            TSingleton<AudioController>.GetInstance().PlayAudio(1101);
        }

        public override bool Hide()
        {
            _isShowing = false;
            // Ends both the elapsed-time counter and any heartbeat; they restart only on the next
            // Show or combat-connect event.
            StopAllCoroutines();
            base.Hide();
            return true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Listeners are removed only here, so a hidden panel still gets events; the disconnect
            // and connect handlers check IsActive for that reason.
            _RemoveListener();
        }

        public int CurrentWaitTime
        {
            get { return _currentWaitTime; }
            private set
            {
                // Because of this check, the first Show sets 0 over the default 0 and the label
                // keeps its prefab text until the first tick; a later Show resetting from, say, 45
                // does update it.
                if (_currentWaitTime != value)
                {
                    _currentWaitTime = value;
                    _lbTime.text = _IntParseTime(_currentWaitTime);
                }
            }
        }

        protected override void Initialize()
        {
            // Components must be found before button and event hookups, since the handlers use the
            // cached fields.
            _InitComponent();
            _InitButtonEvent();
            _InitListenter();
        }

        #region 界面初始化

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void _InitComponent()
        {
            Transform currentTransform = transform;
            _lbPreWaitTime = GetComponent<UILabel>("Animation/Content/Label_WaitTime");
            _lbTime = GetComponent<UILabel>("Animation/Content/Time/Time");
            _btnCancel = currentTransform.Find("Animation/Content/Button_Cancel").gameObject;

            // Transform.Find returns null for a missing child, so the prefab must contain Ready3v3
            // with all six Ready0N children, each having BlueLight.
            _readyRoot = currentTransform.Find("Animation/Content/Ready3v3").gameObject;
            _ready = new GameObject[6];
            _readyBlue = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                _ready[i] = _readyRoot.transform.Find("Ready0" + (i + 1))
                    .gameObject;
                _readyBlue[i] = _ready[i].transform.Find("BlueLight")
                    .gameObject;
            }
            backLine = _readyRoot.transform.Find("Square").gameObject.GetComponent<UISprite>();

        }

        /// <summary>
        /// 初始化按钮事件
        /// </summary>
        private void _InitButtonEvent()
        {
            UIEventListener.Get(GetObj("Animation/Content/Button_Cancel")).onClick = _OnClickCancel;     
        }

        /// <summary>
        /// 初始化监听事件
        /// </summary>
        private void _InitListenter()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent_CancelCombatMatch, _OnNotifyCancelCombatMatch);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent_Notify_Group_Exit_Match, _OnNotifyGroupExitMatch);

            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent_Notify_CombatSocketDisconnect, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent_Notify_GameSocketDisconnect, _OnNotifySocketDisconnect);

            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent_Msg_PLAYER_STATUS, _OnNotifyPlayerStatus);

           TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent_Notify_CombatSocketConnectSuccess,_OnConnectCombatSuccess);


            // The listener receives the new and previous connected counts as (cur, last).
            TSingleton<CombatDataRemoteManager>.GetInstance().ConnectedNum.AddListener(UpdateConnectNum);
        }
        /// <summary>
        /// 移除事件
        /// </summary>
        private void _RemoveListener()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent_CancelCombatMatch, _OnNotifyCancelCombatMatch);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent_Notify_Group_Exit_Match, _OnNotifyGroupExitMatch);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent_Notify_CombatSocketDisconnect, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent_Notify_GameSocketDisconnect, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent_Msg_PLAYER_STATUS, _OnNotifyPlayerStatus);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent_Notify_CombatSocketConnectSuccess, _OnConnectCombatSuccess);

            TSingleton<CombatDataRemoteManager>.GetInstance().ConnectedNum.RemoveListener(UpdateConnectNum);
        }

        void UpdateReadyInfo()
        {
            // Resets the shared connected count for this match attempt before the lights are
            // cleared below.
            TSingleton<CombatDataRemoteManager>.GetInstance().ConnectedNum.Value = 0;

            // 1v1 keeps the centre pair 2 and 3, 2v2 keeps 1 to 4, and any other mode shows all
            // six; slots 2 and 3 are never toggled here. The line spans the outer slots, e.g. x
            // positions -50 and 50 give width 100 after truncation to int.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.mode_1V1)
            {
                _ready[0].SetActive(false);
                _ready[1].SetActive(false);
                _ready[4].SetActive(false);
                _ready[5].SetActive(false);
                backLine.width = (int)(_ready[3].transform.localPosition.x - _ready[2].transform.localPosition.x);

            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.mode_2V2)
            {
                _ready[0].SetActive(false);
                _ready[1].SetActive(true);
                _ready[4].SetActive(true);
                _ready[5].SetActive(false);
                backLine.width = (int)(_ready[4].transform.localPosition.x - _ready[1].transform.localPosition.x);
            }
            else
            {
                _ready[0].SetActive(true);
                _ready[1].SetActive(true);
                _ready[4].SetActive(true);
                _ready[5].SetActive(true);
                backLine.width = (int)(_ready[5].transform.localPosition.x - _ready[0].transform.localPosition.x);

            }

            // Every blue light starts off; UpdateConnectNum only turns lights on.
            _readyBlue[0].SetActive(false);
            _readyBlue[1].SetActive(false);
            _readyBlue[2].SetActive(false);
            _readyBlue[3].SetActive(false);
            _readyBlue[4].SetActive(false);
            _readyBlue[5].SetActive(false);
            // If resetting ConnectedNum above notifies UpdateConnectNum, the cancel button it
            // hides is shown again here.
            _btnCancel.gameObject.SetActive(true);
        }

        void UpdateConnectNum(int cur,int last)
        {
            // Once any connection count arrives, cancelling is no longer offered until the next
            // Show.
            _btnCancel.gameObject.SetActive(false);

            if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.mode_1V1)
            {
              
                // Lights fill from the first visible slot of the mode: in 1v1 the offset is 2, so
                // cur = 2 lights slots 2 and 3; in 2v2 the offset is 1, in other modes 0. A lower
                // count leaves earlier lights on.
                for (int i = 0; i < cur; i++)
                {
                    _readyBlue[i + 2].SetActive(true);
                }
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.mode_2V2)
            {
                for (int i = 0; i < cur; i++)
                {
                    _readyBlue[i + 1].SetActive(true);
                }

            }
            else
            {
                for (int i = 0; i < cur; i++)
                {
                    _readyBlue[i].SetActive(true);
                }

            }
        }

        #endregion 界面初始化

        #region 界面事件

        //确认取消匹配
        private void _OnNotifyPlayerStatus(object param)
        {
            int state = (int)param;
            // Returns to the hall when the status shares no bit with mask 62 (binary 111110); e.g.
            // state 1 or 64 goes to the hall, state 2 or 6 does not.
            if ((state & 62) == 0)
            {
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.EGameState_Hall);
            }
        }
        //点击取消匹配
        private void _OnClickCancel(GameObject go)
        {
            // Group match path clears the group flag before asking to stop the group match;
            // otherwise a plain cancel is raised. Either way the panel waits for a callback event
            // before leaving.
            if (TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2)
            {
             
                TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = false;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent_SendStopGroupMatch, null);
               
            }
            else
            {
                            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent_SendCancelMatch, null);
            }
        }
        //组队取消匹配回调
        private void _OnNotifyGroupExitMatch(object param)
        {
            Debug.Log("_OnNotifyGroupExitMatch");
            // Reuses the cancel handler, which leaves for the hall unless status is 8; the message
            // is shown only when another character caused the exit.
            _OnNotifyCancelCombatMatch(null);

            int charID = (int)param;
            if (charID != TSingleton<UserData>.GetInstance().charId)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(332), MessageTipType.Default);
            }
        }

        private void _OnNotifySocketDisconnect(object param)
        {
            // Combat server loss leaves the match through the cancel handler; game server loss
            // only stops the timer and heartbeat and keeps the panel. Both apply only while the
            // panel is active.
            if (IsActive && (SocketManagerType)param == SocketManagerType.COMBAT_SERVER)
            {
                _OnNotifyCancelCombatMatch(null);
            }
            if (IsActive && (SocketManagerType)param == SocketManagerType.GAME_SERVER)
            {
                StopAllCoroutines();
            }
        }

        private void _OnConnectCombatSuccess(object param)
        {
            if (this.IsActive)
            {
                // Interval comes from RemoteManager.HEARTNEEDTIME; each connect event starts
                // another heartbeat loop without stopping earlier ones.
                StartCoroutine(SendCombatHeart(TSingleton<RemoteManager>.GetInstance().HEARTNEEDTIME));
            }
        }

        //匹配服务器匹配取消回调通知
        private void _OnNotifyCancelCombatMatch(object param)
        {
            Debug.Log("_OnNotifyCancelCombatMatch");
            // With status 8 nothing is torn down and the panel stays open.
            if (TSingleton<UserData>.GetInstance().char_status != 8)
            {
                TSingleton<RemoteManager>.GetInstance().DisposeCombatServer();
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.EGameState_Hall);
            }
            
        }

        #endregion 界面事件

        #region 显示界面事件信息

        /// <summary>
        /// 显示预估等待时间
        /// </summary>
        private void ShowPreWaitTime()
        {
            //这个值代表预估等待时间，不是当前已经等了多久
            _lbPreWaitTime.text =
                string.Format("{0}{1}{2}.", UIHelper.getString(334),
                              TSingleton<MatchWaitMgr>.GetInstance().EstimatedWaitTime,
                              UIHelper.getString(285));
        }

        /// <summary>
        /// 显示当前等待时间
        /// </summary>

        private void ShowCurrentWaitTime()
        {
            StopAllCoroutines();
            // Started by method name, which Unity allows for a parameterless coroutine;
            // StopAllCoroutines above ends any previous counter.
            this.StartCoroutine("_ShowCurrentWaitTime");
        }


        // 协程函数
        private IEnumerator _ShowCurrentWaitTime()
        {
            // Restarts from zero on every Show, pushing "00:00" to the label unless it was already
            // 0.
            CurrentWaitTime = 0;
            // The bound keeps the increment from passing Int32.MaxValue, which at one tick per
            // second is never reached in practice.
            while (CurrentWaitTime < Int32.MaxValue)
            {
                yield return new WaitForSeconds(1);
                    CurrentWaitTime += 1;

            }
        }

        /// <summary>
        /// 拼凑字符串为00：00的形式
        /// </summary>
        /// <param name="iTime">秒单位的时间</param>
        private string _IntParseTime(int iTime)
        {
            string str = string.Empty;

            // Minutes are not padded: 125 gives "2:05", 600 gives "10:00"; under a minute 5 gives
            // "00:05" and 42 gives "00:42".
            if (iTime >= 60)
            {
                int iMinute = iTime / 60;
                int iSecond = iTime % 60;
                if (iSecond < 10)
                {
                    str = string.Format("{0}:0{1}", iMinute, iSecond);
                }
                else
                {
                    str = string.Format("{0}:{1}", iMinute, iSecond);
                }
            }
            else if (iTime < 10)
            {
                str = string.Format("00:0{0}", iTime);
            }
            else
            {
                str = string.Format("00:{0}", iTime);
            }
            return str;
        }
        #endregion 显示界面事件信息

        private IEnumerator SendCombatHeart(float fTime)
        {
            // Loops until StopAllCoroutines runs in Hide, ShowCurrentWaitTime or a game-socket
            // disconnect, sending one heartbeat after each wait.
            while (true)
            {
                yield return new WaitForSeconds(fTime);
                TSingleton<RemoteManager>.GetInstance().SendCombatHert();
            }
        }


        /// <summary>
        /// Lets callers ask whether Show has run since the last Hide.
        /// </summary>
        public bool IsShowing
        {
            get { return _isShowing; }
        }
    }
}
