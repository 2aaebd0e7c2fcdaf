/*
 * Shows the room's invite-friend list only to the room host and rebuilds it each time the object
 * is enabled; for other players the item root is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;

namespace selneRo.Project.UIScript
{
    public class Room_FriendList : MonoBehaviour
    {
        public Transform itemRoot;
        void Awake()
        {
            var cfg = GetComponent<XDataRoom_FriendList>();
            if (cfg != null)
            {
                this.enabled = cfg.enabled;
                this.itemRoot = cfg.itemRoot;

            }
			
        }
        void OnEnable()
        {
            if (RoomHelper.NativePlayerIsRoomHost())
            {
                itemRoot.gameObject.SetActive(true);
                UpdateFriendList();
            }
            else
            {
                itemRoot.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Creates a new DragPanelManager over itemRoot each time, fills it with "InviteFriendItem"
        /// entries from the current room's friend list, and then resets the panel position.
        /// </summary>
        void UpdateFriendList()
        {
            var list = TSingleton<RoomSystem>.GetInstance().CurrentRoom.FriendList.List;
            DragPanelManager panelManager = new DragPanelManager(itemRoot);
            panelManager.UpdateItems("InviteFriendItem", list);
            panelManager.ResetPanelPosition();
        }
    }
}
