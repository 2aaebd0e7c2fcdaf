/*
 * One reusable row in the chat friend list. UpdateItemInfo binds it to a FriendData, shows the
 * name, head icon, head frame and online state, and subscribes to that friend's property changes
 * so the state icons follow status updates. The row also listens to the chat system's current
 * target and lights its highlight only when that target is its friend's CharID; clicking the row
 * makes its friend the chat target. Because rows are reused, the listener on the previous friend
 * is removed before a new friend is bound, and all listeners are removed in OnDestroy.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.RemoteScript;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class ChatFriendItem_UI : global::DragPanelItem
    {
        public global::UILabel lbFriendName;

        public global::UITexture texFriendHead;

        public global::UITexture texHeadFrame;

        public GameObject objOffLineState;

        public GameObject objSpareState;

        public GameObject objInGameState;

        public GameObject objSelectHighlight;

        private FriendData mCurFriend;

        private void Awake()
        {
            XDataChatFriendItem_UI component = base.GetComponent<XDataChatFriendItem_UI>();
            if (component != null)
            {
                base.enabled = component.enabled;
                this.lbFriendName = component.lbFriendName;
                this.texFriendHead = component.texFriendHead;
                this.texHeadFrame = component.texHeadFrame;
                this.objOffLineState = component.objOffLineState;
                this.objSpareState = component.objSpareState;
                this.objInGameState = component.objInGameState;
                this.objSelectHighlight = component.objSelectHighlight;
            }
            // Registered for the row's whole lifetime, whichever friend it currently shows.
            TSingleton<ChatSystem>.GetInstance().CurrentChatTarget.AddListener(this._OnChatTargetChanged);
        }

        private void OnDestroy()
        {
            this.RemoveFriendListener();
            TSingleton<ChatSystem>.GetInstance().CurrentChatTarget.RemoveListener(this._OnChatTargetChanged);
        }

        public override string GetItemType()
        {
            return "ChatFriendItem";
        }

        public override void UpdateItemInfo(object data)
        {
            FriendData friend = data as FriendData;
            if (friend == null)
            {
                MonoBehaviour.print("UpdateItemInfo error ");
                return;
            }
            // Must run before mCurFriend is replaced, since RemoveFriendListener unsubscribes from
            // the friend stored there.
            this.RemoveFriendListener();
            this.mCurFriend = friend;
            if (this.lbFriendName)
            {
                this.lbFriendName.text = friend.FriendName;
            }
            // The icon may load later. The callback compares mCurFriend with the captured friend,
            // so a row already rebound to someone else keeps its new icon; it then reads the icon
            // through the two-argument overload.
            TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(friend.BelongServerID, friend.CharIcon, delegate(object obj)
            {
                if (this.texFriendHead && this.mCurFriend == friend)
                {
                    this.texFriendHead.mainTexture = (Texture)TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(friend.BelongServerID, friend.CharIcon);
                }
            });
            if (this.texHeadFrame)
            {
                this.texHeadFrame.mainTexture = (Texture)TextureResMgr.Instance.GetShapeFrameTex(friend.HeadFrame);
            }
            this.ShowFriendState(friend);
            this.RegisterFriendListener(friend);
            // SendMessage goes to this GameObject's components with DontRequireReceiver, so having
            // no SetFriend receiver is not an error.
            this.SendFriendDataToRedPoint(this.mCurFriend);
        }

        private void RegisterFriendListener(FriendData friend)
        {
            if (friend != null)
            {
                friend.AddProperitesChangedCallback(this._OnFriendPropertyChanged);
            }
        }

        private void RemoveFriendListener()
        {
            if (this.mCurFriend != null)
            {
                this.mCurFriend.RemoveProperitesChangedCallback(this._OnFriendPropertyChanged);
            }
        }

        private void ShowFriendState(FriendData friend)
        {
            if (friend == null)
            {
                return;
            }
            if (this.objOffLineState)
            {
                // Each indicator is active only for its own status, so a status outside these
                // three leaves all three hidden.
                this.objOffLineState.SetActive(friend.CurrentStatus == FriendStatus.Offline);
            }
            if (this.objSpareState)
            {
                this.objSpareState.SetActive(friend.CurrentStatus == FriendStatus.Idle);
            }
            if (this.objInGameState)
            {
                this.objInGameState.SetActive(friend.CurrentStatus == FriendStatus.InGame);
            }
        }

        private void SendFriendDataToRedPoint(FriendData friendData)
        {
            base.gameObject.SendMessage("SetFriend", friendData, SendMessageOptions.DontRequireReceiver);
        }

        private void _OnFriendPropertyChanged(FriendData.DataChangeType propertyType)
        {
            // Other property changes are ignored, since only Status affects what this row shows.
            if (propertyType == FriendData.DataChangeType.Status)
            {
                this.ShowFriendState(this.mCurFriend);
            }
        }

        private void _OnChatTargetChanged(int cur, int last)
        {
            // objSelectHighlight is used without a null check, so it must be assigned. A row with
            // no friend bound always turns its highlight off.
            if (this.mCurFriend != null && this.mCurFriend.CharID == cur)
            {
                this.objSelectHighlight.SetActive(true);
            }
            else
            {
                this.objSelectHighlight.SetActive(false);
            }
        }

        private void OnClick()
        {
            if (this.mCurFriend != null)
            {
                TSingleton<ChatSystem>.GetInstance().SetCurrentChatTarget(this.mCurFriend.CharID);
            }
        }
    }
}
