/*
 * Shows the custom room the player is in: a mode badge (1v1, 2v2 or 3v3), the room number, and
 * either a start button for the host or a ready button for everyone else. Each Show reads the room
 * system's current room afresh, so the panel keeps no room data of its own. The start and close
 * buttons only send requests through the current room. Two UI logic events move the game back to
 * character selection, and for that the listeners added in Initialize must be removed again in
 * OnDestroy.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.GameLogic.UILogic;

namespace selneRo.Project.UIScript 
{
    public class CustomRoomPanel : NGUIBasePanel
    {

        #region 根节点

        //不同房间类型的标识
        public GameObject objMode_1v1;
        public GameObject objMode_2v2;
        public GameObject objMode_3v3;

        //房间号
        public UILabel lbRoomID;

        //按钮
        public GameObject objStartGameBtn;
        public GameObject objReadyBtn;
        public GameObject objCloseBtn;

        #endregion

        /// <summary>
        /// When an XDataCustomRoomPanel sits on the same object, its enabled flag and all seven
        /// references replace this panel's own fields; without one, the fields keep whatever they
        /// already held.
        /// </summary>
        protected override void Awake()
        {
            XDataCustomRoomPanel data = this.GetComponent<XDataCustomRoomPanel>();

            if (data != null)
            {
                this.enabled = data.enabled;
                objMode_1v1 = data.objMode_1v1;
                objMode_2v2 = data.objMode_2v2;
                objMode_3v3 = data.objMode_3v3;

                lbRoomID = data.lbRoomID;

                objStartGameBtn = data.objStartGameBtn;
                objReadyBtn = data.objReadyBtn;
                objCloseBtn = data.objCloseBtn;
            }

            // The fields are copied before base.Awake runs, so everything after it already sees
            // the copied references.
            base.Awake();
        }

        protected override void Initialize()
        {
            InitButtonEvent();
        }

        // 初始化按钮事件
        private void InitButtonEvent()
        {
            UIEventListener.Get(this.objStartGameBtn).onClick = OnClickStartGame;

            UIEventListener.Get(this.objCloseBtn).onClick = OnClickClose;

            // These handlers are registered on a singleton that outlives this panel, so OnDestroy
            // removes exactly these two again; otherwise the singleton would keep delegates that
            // point into a destroyed panel.
            xGameUtility.TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.ConnectGameSuccess, _OnConnectGameSuccess);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyPlayerStatus, _OnNotifyPlayerStatus);
        }

        protected override void OnDestroy()
        {
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.ConnectGameSuccess, _OnConnectGameSuccess);
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyPlayerStatus, _OnNotifyPlayerStatus);
            base.OnDestroy();
        }

        /// <summary>
        /// 显示
        /// </summary>
        /// 
        public override void Show()
        {
            base.Show();

            // All three steps read RoomSystem.CurrentRoom.RoomInfo at the moment the panel is
            // shown; with no room info, the mode badges are all hidden and the room number and
            // buttons keep their previous state.
            SetRoomMode();
            DisplayRoomInfo();
            SetRoomType();
        }

        /// <summary>
        /// 根据房间类型显示
        /// </summary>
        private void SetRoomMode()
        {
            // -1 is the value used when there is no room info, so none of the three badges is
            // turned on unless -1 is one of the three modes.
            CombatPlayerNumberMode roomMode = unchecked((CombatPlayerNumberMode)(-1));

            if (xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo != null)
            {
                roomMode = (CombatPlayerNumberMode)xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo.RoomMode;
            }

            // Unity's bool conversion is false for an unassigned or destroyed object, so a missing
            // badge is skipped rather than throwing.
            if (objMode_1v1)
            {
                objMode_1v1.SetActive(roomMode == CombatPlayerNumberMode.BATTLE_TYPE_1V1);
            }
            if (objMode_2v2)
            {
                objMode_2v2.SetActive(roomMode == CombatPlayerNumberMode.BATTLE_TYPE_2V2);
            }
            if (objMode_3v3)
            {
                objMode_3v3.SetActive(roomMode == CombatPlayerNumberMode.BATTLE_TYPE_3V3);
            }

        }


        /// <summary>
        /// 显示房间信息
        /// </summary>
        private void DisplayRoomInfo()
        {
            if (xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo == null)
            {
                return;
            }

            if (lbRoomID)
            {
                // The room number is shown as its plain ToString form, without any padding or
                // prefix.
                lbRoomID.text = xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo.RoomID.ToString();
            }


        }

        /// <summary>
        /// 设置身份显示
        /// </summary>
        private void SetRoomType()
        {
            if (xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo == null)
            {
                return;
            }

            // The local character id is compared with the room's host id: if HostID is 1001 and
            // charId is 1001, only the start button shows; with any other charId, only the ready
            // button shows.
            bool isHost = xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo.HostID == xGameUtility.TSingleton<UserData>.GetInstance().charId;

            if (isHost)//是房主
            {
                if (objStartGameBtn)
                {
                    objStartGameBtn.SetActive(true);
                }
                if (objReadyBtn)
                {
                    objReadyBtn.SetActive(false);
                }
            }
            else
            {
                if (objStartGameBtn)
                {
                    objStartGameBtn.SetActive(false);
                }
                if (objReadyBtn)
                {
                    objReadyBtn.SetActive(true);
                }
            }
        }


        //开始游戏
        private void OnClickStartGame(GameObject go)
        {
            // Only a request is sent here; the panel changes nothing itself and waits for the room
            // system to react.
            xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RequestStartGame();
        }

        //关闭
        private void OnClickClose(GameObject go)
        {
            xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RequestQuitRoom();
        }

        /// <summary>
        /// 玩家被踢出
        /// </summary>
        /// <param name="param">完整原因</param>
        private void _OnConnectGameSuccess(object param)
        {
            // On ConnectGameSuccess the panel always switches to character selection and ignores
            // param, whether or not the panel is visible.
            Debug.Log("ExitRoom.. disconnect");
            xGameUtility.TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.CHARACTER_SELECT);
        }

        /// <summary>
        /// 玩家断线
        /// </summary>
        /// <param name="param">保留</param>
        private void _OnNotifyPlayerStatus(object param)
        {
            // param has to be a boxed int, because unboxing any other type throws here.
            int iStatus = (int)param;
            // Status 0 matters only while this panel is shown; other statuses, or a hidden panel,
            // are ignored.
            if (iStatus == 0 && IsShow)  //正常
            {
                Debug.Log("ExitRoom.. connect Combat");
                xGameUtility.TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.CHARACTER_SELECT);
                // The state change is made first, and only then is the combat server connection
                // disposed.
                xGameUtility.TSingleton<RemoteManager>.GetInstance().DisposeCombatServer();
            }
        }
    }
}
