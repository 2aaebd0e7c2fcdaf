using UnityEngine;
using selneRo.GameLogic.GameHallLogic.ChatSystem;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One line of the chat: shown at the friend's, the system's or the player's own place of the item's
    /// ChatItemPosition, by who said it.
    /// </summary>
    public class ChatMessageItem_UI : global::DragPanelItem
    {
        public override string GetItemType()
        {
            return "ChatMessageItem";
        }

        public override void UpdateItemInfo(object data)
        {
            ChatMessage msg = (ChatMessage)data;
            ChatItemPosition position = base.GetComponent<ChatItemPosition>();
            Transform line = msg.chatSource == ChatSourceType.Self ? position.selfItemTrans : (msg.chatSource == ChatSourceType.System ? position.systemItemTrans : position.friendItemTrans);
            position.friendItemTrans.gameObject.SetActive(line == position.friendItemTrans);
            position.systemItemTrans.gameObject.SetActive(line == position.systemItemTrans);
            position.selfItemTrans.gameObject.SetActive(line == position.selfItemTrans);
            line.GetComponentInChildren<UILabel>().text = msg.chatMsg;
        }
    }
}
