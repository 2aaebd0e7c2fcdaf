/*
 * Switches between an active ready button and its disabled look according to the local player's
 * ReadyState. A click sends a ready request for the current room. The state listener is attached
 * in OnEnable and removed in OnDisable, and the click handler is set once in Awake.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;

namespace selneRo.Project.UIScript
{
    public class Room_ReadyButton : MonoBehaviour
    {
        public GameObject objReadyButton;
        public GameObject objDisableButton;

        private RoomPlayer mMyRoomPlayer;
        void Awake()
        {
            var cfg = GetComponent<XDataRoom_ReadyButton>();
            if (cfg != null)
            {
                this.enabled = cfg.enabled;
                this.objReadyButton = cfg.objReadyButton;
                this.objDisableButton = cfg.objDisableButton;

            }
			
            UIEventListener.Get(objReadyButton).onClick = OnClickReady;
        }

        void OnEnable()
        {
            InitEvent();
        }
        void OnDisable()
        {
            RemoveEvent();
            mMyRoomPlayer = null;
        }

        void InitEvent()
        {
            // If GetMyRoomPlayer returns null, no listener is attached and both buttons keep their
            // current active states.
            mMyRoomPlayer = TSingleton<RoomSystem>.GetInstance().CurrentRoom.GetMyRoomPlayer();
            if (mMyRoomPlayer != null)
            {
                mMyRoomPlayer.ReadyState.AddListener(OnMyReadyStateChanged);
            }
        }

        void RemoveEvent()
        {
            if (mMyRoomPlayer != null)
            {
                mMyRoomPlayer.ReadyState.RemoveListener(OnMyReadyStateChanged);
            }
        }

        /// <summary>
        /// Once ready, the clickable button is hidden and the disabled one is shown; when readiness
        /// turns false, the reverse happens.
        /// </summary>
        void OnMyReadyStateChanged(bool cur, bool last)
        {
            bool isReady = cur;
            objReadyButton.SetActive(!isReady);
            objDisableButton.SetActive(isReady);
        }

        void OnClickReady(GameObject go)
        {
            TSingleton<RoomSystem>.GetInstance().CurrentRoom.RequestReady();
        }
    }
}
