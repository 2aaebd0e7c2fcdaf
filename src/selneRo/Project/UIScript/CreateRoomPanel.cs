/*
 * Lets the player set up a room. Each Show highlights the 3V3 button, sets the room creator's mode
 * to 3v3, fills the name with the creator's default and clears the password. The mode buttons only
 * change the mode on RoomSystem.RoomCreator. Create copies the name and password onto the creator
 * and then calls RequestCreateRoom, and Return switches the game state to room search. All chosen
 * values live on the RoomCreator singleton, so the last mode set before Create stays on the
 * creator when the request is made.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.UIScript
{
    public class CreateRoomPanel : NGUIBasePanel 
    {
        /// <summary>
        /// Applied and highlighted on every Show, so reopening the panel resets any earlier mode
        /// choice.
        /// </summary>
        private const CombatPlayerNumberMode DEFAULT_ROOM_MODE = CombatPlayerNumberMode.Room_3v3;

        public UIInput nameInput;
        public UIInput passwordInput;

        protected override void Awake()
        {
            XDataCreateRoomPanel pXData = base.GetComponent<XDataCreateRoomPanel>();
            if (pXData != null)
            {
                this.enabled = pXData.enabled;
                this.nameInput = pXData.nameInput;
                this.passwordInput = pXData.passwordInput;
            }
            base.Awake();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Handlers are wired once here rather than on each Show; each is assigned with =,
            // replacing any earlier handler on that button.
            InitButtonEvent();
        }

        public override void Show()
        {
            base.Show();

            SetDefaultMode();

            if(nameInput)
            {
                nameInput.value = TSingleton<RoomSystem>.GetInstance().RoomCreator.DefaultRoomName;
            }

            if (passwordInput)
            {
                passwordInput.value = string.Empty;
            }
        }

        private void SetDefaultMode()
        {
            // Only the 3V3 button is marked selected here; this code does not change the highlight
            // of the other mode buttons.
            UIItemHighLight defaultMode = _cachedTransform.Find("Animation/Center/Button_3V3").GetComponent<UIItemHighLight>();
            if (defaultMode)
            {
                defaultMode.IsSelected = true; 
            }
           TSingleton<RoomSystem>.GetInstance().RoomCreator.SetRoomMode((int)DEFAULT_ROOM_MODE);
        }

        private void InitButtonEvent()
        {
            UIEventListener.Get(_cachedTransform.Find("Animation/Center/TopRight/Button_Return").gameObject).onClick = OnClickReturn;
            UIEventListener.Get(_cachedTransform.Find("Animation/Center/Button_solo").gameObject).onClick = OnClickMode_1v1;
            UIEventListener.Get(_cachedTransform.Find("Animation/Center/Button_2V2").gameObject).onClick = OnClickMode_2v2;
            UIEventListener.Get(_cachedTransform.Find("Animation/Center/Button_3V3").gameObject).onClick = OnClickMode_3v3;
            UIEventListener.Get(_cachedTransform.Find("Animation/Center/CreatButton").gameObject).onClick = OnClickCreate;
        }

        private void OnClickReturn(GameObject go)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.RoomSearch);
        }

        private void OnClickMode_1v1(GameObject go)
        {
            TSingleton<RoomSystem>.GetInstance().RoomCreator.SetRoomMode((int)CombatPlayerNumberMode.Room_1v1);
        }

        private void OnClickMode_2v2(GameObject go)
        {
            TSingleton<RoomSystem>.GetInstance().RoomCreator.SetRoomMode( (int)CombatPlayerNumberMode.Room_2v2);
        }

        private void OnClickMode_3v3(GameObject go)
        {
            TSingleton<RoomSystem>.GetInstance().RoomCreator.SetRoomMode((int)CombatPlayerNumberMode.Room_3v3);
        }

        private void OnClickCreate(GameObject go)
        {
            // Create does nothing unless both inputs are assigned. The name and password are
            // passed on as typed, with no checks here.
            if (null == nameInput || null == passwordInput)
            {
                return;
            }

            string roomName = nameInput.value;
            string password = passwordInput.value;

            TSingleton<RoomSystem>.GetInstance().RoomCreator.SetRoomName(roomName);
            TSingleton<RoomSystem>.GetInstance().RoomCreator.SetPassword(password);
            TSingleton<RoomSystem>.GetInstance().RoomCreator.RequestCreateRoom();
        }

    }
}
