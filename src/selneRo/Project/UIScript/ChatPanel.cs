/*
 * Builds the friend list on Show and keeps the message list in step with ChatSystem's current chat
 * target. A target change unhooks the old friend's message list, loads the stored chat record into
 * the new friend's list and subscribes ShowMessages to it. Submitting the input sends the text to
 * the open friend and clears the field. OnDestroy removes both the target listener and the message
 * list listener, so neither outlives the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Chat screen opened from a friend's row: the friends to chat with, the lines with the friend whose chat
    /// is open (ChatSystem's chat target) and an input whose submit sends a line to him.
    /// </summary>
    public class ChatPanel : NGUIBasePanel
    {
        private DragPanelManager mFriendItems;
        private DragPanelManager mMessageItems;
        private UIInput mInput;
        private FriendData mCurFriend;

        protected override void Initialize()
        {
            base.Initialize();
            mFriendItems = new DragPanelManager(_cachedTransform.Find("FriendList/Grid"));
            mMessageItems = new DragPanelManager(_cachedTransform.Find("MessageList/Table"));
            mInput = _cachedTransform.Find("ChatInput").GetComponent<UIInput>();
            EventDelegate.Add(mInput.onSubmit, OnInputSubmit);
            TSingleton<ChatSystem>.GetInstance().CurrentChatTarget.AddListener(_OnChatTargetChanged);
        }

        protected override void OnDestroy()
        {
            TSingleton<ChatSystem>.GetInstance().CurrentChatTarget.RemoveListener(_OnChatTargetChanged);
            // mCurFriend is null if no friend was ever opened or the last target had no friend
            // data, and then there is nothing to unhook.
            if (mCurFriend != null)
            {
                mCurFriend.ChatInfoMgr.MessageList.RemoveListener(ShowMessages);
            }
            base.OnDestroy();
        }

        public override void Show()
        {
            base.Show();
            mFriendItems.UpdateItems(DragPanelItemDefine.ChatFriendItem, FriendSystem.Instance.FriendList);
            // Calls the change handler directly with the current target, so a panel shown again
            // rebinds to it. The handler never reads the second argument, so the 0 passed there
            // has no effect.
            _OnChatTargetChanged(TSingleton<ChatSystem>.GetInstance().CurrentChatTarget.Value, 0);
        }

        /// <summary>
        /// The friend's lines are the local chat record, then each line that arrives while his chat is open.
        /// </summary>
        private void _OnChatTargetChanged(int cur, int last)
        {
            if (mCurFriend != null)
            {
                // Unhooking first stops an earlier friend's list from redrawing the view of the
                // friend now open.
                mCurFriend.ChatInfoMgr.MessageList.RemoveListener(ShowMessages);
            }
            mCurFriend = FriendSystem.Instance.GetFriendData(cur);
            if (mCurFriend == null)
            {
                // An id with no friend data empties the message view instead of leaving the
                // previous friend's lines on screen.
                mMessageItems.UpdateItems(DragPanelItemDefine.ChatMessageItem, new List<ChatMessage>());
                return;
            }
            // The record is read with cur, the same id used to look up the friend, so the lines
            // loaded belong to the friend now held.
            mCurFriend.ChatInfoMgr.MessageList.UpdateList(TSingleton<ServerConfigFileManager>.GetInstance().chatFileMgr.GetChatMessageList(ChatChannel.FriendChat, cur));
            mCurFriend.ChatInfoMgr.MessageList.AddListener(ShowMessages);
        }

        private void ShowMessages()
        {
            // Reads mCurFriend, so it must be subscribed only while mCurFriend is set.
            // _OnChatTargetChanged removes it before switching friends.
            mMessageItems.UpdateItems(DragPanelItemDefine.ChatMessageItem, mCurFriend.ChatInfoMgr.MessageList.Value);
        }

        private void OnInputSubmit()
        {
            // Empty text or no open friend sends nothing, and the input keeps what was typed.
            if (mCurFriend != null && mInput.value != string.Empty)
            {
                TSingleton<ChatSystem>.GetInstance().RequestSendFriendChat(mCurFriend, mInput.value);
                mInput.value = string.Empty;
            }
        }
    }
}
