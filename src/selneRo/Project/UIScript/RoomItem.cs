/*
 * RoomItem fills one row of a room list from a RoomInfo and turns a click on that row into a join
 * request. UpdateItemInfo stores the room in mCurRoomInfo, which OnClick and OnSubmitPassword read
 * later, so clicks do nothing until a valid RoomInfo has been supplied. Each fill sets the room
 * number, name, mode badge, lock icon and player count. A locked room goes through the shared
 * input panel instead, and its submit callback sends the same join request with the typed text.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using PlayerUIManager;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 房间列表项
    /// </summary>
    public class RoomItem : DragPanelItem
    {
        public UILabel lbRoomID;
        public UILabel lbRoomName;

        public GameObject objRoomMode_1v1;
        public GameObject objRoomMode_2v2;
        public GameObject objRoomMode_3v3;

        public UILabel lbCurrentPlayerNum;

        public GameObject objLockIcon;

        private RoomInfo mCurRoomInfo = null;

        /// <summary>
        /// When an XDataRoomItem component is present, its references and enabled flag replace the
        /// inspector values; without it the inspector fields are used as they are.
        /// </summary>
        private void Awake()
        {
            XDataRoomItem data = this.GetComponent<XDataRoomItem>();

            if (data != null)
            {
                this.enabled = data.enabled;
                lbRoomID = data.lbRoomID;
                lbRoomName = data.lbRoomName;

                objRoomMode_1v1 = data.objRoomMode_1v1;
                objRoomMode_2v2 = data.objRoomMode_2v2;
                objRoomMode_3v3 = data.objRoomMode_3v3;

                lbCurrentPlayerNum = data.lbCurrentPlayerNum;

                objLockIcon = data.objLockIcon;
            }
        }

        public override string GetItemType()
        {
            return "RoomItem";
        }

        public override void UpdateItemInfo(object data)
        {
            RoomInfo roomInfo = data as RoomInfo;
            // Null or non-RoomInfo data leaves mCurRoomInfo unchanged, so the row keeps its
            // previous room and a click still joins that room.
            if (roomInfo == null)
            {
                print("UpdateItemInfo error ");
                return;
            }

            // Stored before the labels are filled; the click and password handlers read this field
            // rather than the data passed in.
            mCurRoomInfo = roomInfo;

            if (lbRoomID)
            {
                lbRoomID.text = roomInfo.RoomID.ToString();
            }

            if (lbRoomName)
            {
                lbRoomName.text = roomInfo.RoomName;
            }

            // The raw mode value is cast straight to the enum; a value matching none of the three
            // modes hides every badge.
            _ShowRoomMode((CombatPlayerNumberMode)roomInfo.RoomMode);

            if (objLockIcon)
            {
                // The lock icon follows the same NeedPassword flag that OnClick uses to decide
                // whether to ask for a password.
                objLockIcon.SetActive(roomInfo.NeedPassword);
            }

            // The label shows current over maximum, e.g. 3 players in a mode allowing 6 gives
            // "(3/6)".
            int maxNum = RoomHelper.GetRoomMaxPlayerNum(roomInfo.RoomMode);
            if (lbCurrentPlayerNum)
            {
                lbCurrentPlayerNum.text = string.Format("({0}/{1})", roomInfo.CurrentPlayerNum, maxNum);
            }
        }

        void OnClick()
        {
            if (mCurRoomInfo != null)
            {
                // Locked rooms ask for a password first; the join request is sent from the submit
                // callback.
                if (mCurRoomInfo.NeedPassword)
                {
                    ShowPasswordInput(OnSubmitPassword);
                }
                else
                {
                    // The verification info repeats the room's mode and password flag alongside
                    // the ID, so the join request carries what the list showed.
                    RoomDataDefine.RoomVerifyInfo verifyInfo;
                    verifyInfo.roomMode = mCurRoomInfo.RoomMode;
                    verifyInfo.hasPassword = mCurRoomInfo.NeedPassword;
                    // Unlocked rooms join immediately with an empty password.
                    xGameUtility.TSingleton<RoomSystem>.GetInstance().RequestJoinRoomWithVerification(mCurRoomInfo.RoomID, verifyInfo, string.Empty);
                }
            }
        }

        //显示密码输入框
        static void ShowPasswordInput(InputPanel.SubmitHandler onSubmitHandler)
        {
            // Input is capped at 10 characters and then restricted to alphanumerics on the active
            // input.
            PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab).Show(PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab).roomPw, PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab).into_roomPw, 10, onSubmitHandler, 1.0f);
            if (InputPanel.CurrentInput != null)
            {
                InputPanel.CurrentInput.validation = UIInput.Validation.Alphanumeric;
                InputPanel.CurrentInput.keyboardType = UIInput.KeyboardType.Default;
            }
        }

        //输入完成，使用该密码进入房间
        void OnSubmitPassword()
        {
            // mCurRoomInfo is read when the password is submitted, not when the row was clicked,
            // so a row refilled in between sends the newer room's ID.
            if (mCurRoomInfo != null)
            {
                // Reads the shared static input content at submit time, so it is whatever the
                // input panel holds when submitted.
                string passwordStr = InputPanel.InputContent;

                RoomDataDefine.RoomVerifyInfo verifyInfo;
                verifyInfo.roomMode = mCurRoomInfo.RoomMode;
                verifyInfo.hasPassword = mCurRoomInfo.NeedPassword;
                xGameUtility.TSingleton<RoomSystem>.GetInstance().RequestJoinRoomWithVerification(mCurRoomInfo.RoomID, verifyInfo, passwordStr);
            }
        }

        /// <summary>
        /// Each badge is active only for its own mode, so at most one badge shows; an unassigned
        /// badge reference is skipped.
        /// </summary>
        private void _ShowRoomMode(CombatPlayerNumberMode roomMode)
        {
            if (objRoomMode_1v1)
            {
                objRoomMode_1v1.SetActive(roomMode == CombatPlayerNumberMode.BATTLE_TYPE_1V1);
            }
            if (objRoomMode_2v2)
            {
                objRoomMode_2v2.SetActive(roomMode == CombatPlayerNumberMode.BATTLE_TYPE_2V2);
            }
            if (objRoomMode_3v3)
            {
                objRoomMode_3v3.SetActive(roomMode == CombatPlayerNumberMode.BATTLE_TYPE_3V3);
            }
        }
    }
}
