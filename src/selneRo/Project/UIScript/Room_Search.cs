/*
 * Handles joining a room by ID. A click opens an integer-only input for the room ID, and a valid
 * number starts a search through RoomSystem.RoomSearcher. If the server then asks for a password,
 * the searcher's callback opens an alphanumeric input, and its submission requests to join the
 * searched room with that password. The password listener is attached in Awake and removed in
 * OnDestroy, so it stays active while the object is disabled.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;

namespace selneRo.Project.UIScript
{
    public class Room_Search : MonoBehaviour
    {
        void Awake()
        {
            var cfg = GetComponent<XDataRoom_Search>();
            if (cfg != null)
            {
                this.enabled = cfg.enabled;
            }
			
            InitEvent();
        }

        void OnDestroy()
        {
            RemoveEvent();
        }

        void InitEvent()
        {
            TSingleton<RoomSystem>.GetInstance().RoomSearcher.AddRequirePasswordListener(_OnServerRequirePassword);
        }
        void RemoveEvent()
        {
            TSingleton<RoomSystem>.GetInstance().RoomSearcher.RemoveRequirePasswordListener(_OnServerRequirePassword);
        }

        void OnClick()
        {
            ShowRoomIDInput();
        }

        void ShowRoomIDInput()
        {
            // 输入房间号
            InputPanel inputPanel = PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab);
            // The integer validation and number pad are applied only if InputPanel.CurrentInput
            // exists after Show.
            inputPanel.Show(GameLogic.UILogic.UIStringHelper.GetUIStringInfo(507), GameLogic.UILogic.UIStringHelper.GetUIStringInfo(536), 0, OnSubmitRoomIDInput, 1);
            if (InputPanel.CurrentInput != null)
            {
                InputPanel.CurrentInput.validation = UIInput.Validation.Integer;
                InputPanel.CurrentInput.keyboardType = UIInput.KeyboardType.NumberPad;
            }
        }

        void ShowPasswordInput()
        {
            InputPanel inputPanel = PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab);
            inputPanel.Show(GameLogic.UILogic.UIStringHelper.GetUIStringInfo(537), GameLogic.UILogic.UIStringHelper.GetUIStringInfo(536), 10, OnSubmitPasswordInput, 1);
            if (InputPanel.CurrentInput != null)
            {
                InputPanel.CurrentInput.validation = UIInput.Validation.Alphanumeric;
                InputPanel.CurrentInput.keyboardType = UIInput.KeyboardType.Default;
            }
        }
        /// <summary>
        /// A non-numeric entry such as "12a" fails TryParse and shows an error message instead of
        /// searching; the input panel is hidden in both cases.
        /// </summary>
        void OnSubmitRoomIDInput()
        {
            int roomID = 0;
            if (int.TryParse(InputPanel.InputContent, out roomID) == true)
            {
                TSingleton<RoomSystem>.GetInstance().RoomSearcher.SearchRoom(roomID);
            }
            else
            {
                TSingleton<GameLogic.UILogic.UILogicManager>.GetInstance().ShowUIMessage("输入格式不正确");
            }

            HideInput();
        }

        /// <summary>
        /// Joins the room ID that the searcher recorded from the last search, not the text
        /// currently entered, and passes the entered text as the password.
        /// </summary>
        void OnSubmitPasswordInput()
        {
            string password = InputPanel.InputContent;

            int roomID = TSingleton<RoomSystem>.GetInstance().RoomSearcher.CurrentSearchRoomID;
            TSingleton<RoomSystem>.GetInstance().RequestJoinRoom(roomID, password);
        }
        void HideInput()
        {
            // Looks the panel up by type and hides it only if one is found.
            InputPanel inputPanel = PlayerUIManager.UIManager.Instance.GetPanelWithType<InputPanel>();
            if (inputPanel != null)
            {
                inputPanel.Hide();
            }
        }

        void _OnServerRequirePassword()
        {
            ShowPasswordInput();
        }
    }
}
