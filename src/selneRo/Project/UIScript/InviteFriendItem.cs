/*
 * Fills one row of the invite-friend list from a RoomFriend: name, head icon, and one of three
 * badges for the friend's invite state. The row listens to the friend's observable CurrentState so
 * the badges follow later changes. When the list reuses the row for another friend, the old
 * listener is dropped before the new one is added. Clicking the row sends an invite, but only
 * while the friend's state is Normal.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    public class InviteFriendItem : DragPanelItem
    {
        public UILabel lbFriendName;
        public UITexture texFriendHead;
        public GameObject objNormalState;
        public GameObject objWaitState;
        public GameObject objEnterRoomState;

        /// <summary>
        /// The friend this row shows now; it is the only one whose state listener is attached, and
        /// it is compared in the icon callback.
        /// </summary>
        private RoomFriend mCurFriend = null;

        private void Awake()
        {
            XDataInviteFriendItem data = this.GetComponent<XDataInviteFriendItem>();

            if (data != null)
            {
                this.enabled = data.enabled;
                lbFriendName = data.lbFriendName;
                texFriendHead = data.texFriendHead;
                objNormalState = data.objNormalState;
                objWaitState = data.objWaitState;
                objEnterRoomState = data.objEnterRoomState;
            }
        }


        /// <summary>
        /// The listener is removed here because the RoomFriend can outlive the row and would
        /// otherwise keep calling into a destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            if (mCurFriend != null)
            {
                mCurFriend.CurrentState.RemoveListener(_OnFriendStateChanged);
            }
        }

        public override string GetItemType()
        {
            return "InviteFriendItem";
        }

        public override void UpdateItemInfo(object data)
        {
            RoomFriend friendData = data as RoomFriend;
            // A null or non-RoomFriend argument only logs and returns, so the row keeps its
            // previous friend and listener.
            if (friendData == null)
            {
                print("UpdateItemInfo error ");
                return;
            }

            if (lbFriendName)
            {
                lbFriendName.text = friendData.FriendName;
            }
            // The unsubscribe from the previous friend comes first; without it a reused row would
            // react to state changes of two friends.
            if (mCurFriend != null)
            {
                mCurFriend.CurrentState.RemoveListener(_OnFriendStateChanged);
            }
            // The badges are set from the current state when the row is filled, and updated on
            // each state change.
            SetFriendState(friendData.CurrentState.Value);
            friendData.CurrentState.AddListener(_OnFriendStateChanged);

            mCurFriend = friendData;

            xGameUtility.TSingleton<RemoteScript.SummonerIconMgr>.GetInstance().GetCharIcon(friendData.ServerID, friendData.FriendHead, (ob) =>
            {
                // The icon loads later, so by then the row may have been rebound; the identity
                // check stops an old friend's icon from overwriting the new friend's row.
                if (texFriendHead && mCurFriend == friendData)
                {
                    // The icon is fetched again with the same server id and head keys, and `as`
                    // gives null if the result is not a Texture.
                    texFriendHead.mainTexture = xGameUtility.TSingleton<RemoteScript.SummonerIconMgr>.GetInstance().GetCharIcon(friendData.ServerID, friendData.FriendHead) as Texture;
                }
            });
        }

        private void _OnFriendStateChanged(FriendInviteState curState, FriendInviteState lastState)
        {
            SetFriendState(curState);
        }

        /// <summary>
        /// Exactly one badge is active for Normal, InviteWaiting or InviteAccepted; any other state
        /// hides all three.
        /// </summary>
        private void SetFriendState(FriendInviteState state)
        {
            if (objNormalState)
            {
                objNormalState.SetActive(state == FriendInviteState.Normal);
            }
            if (objWaitState)
            {
                objWaitState.SetActive(state == FriendInviteState.InviteWaiting);
            }
            if (objEnterRoomState)
            {
                objEnterRoomState.SetActive(state == FriendInviteState.InviteAccepted);
            }
        }

        /// <summary>
        /// NGUI sends OnClick to this component when the row is clicked, and a friend who is
        /// waiting or already accepted cannot be invited again from here.
        /// </summary>
        void OnClick()
        {
            if (mCurFriend != null && mCurFriend.CurrentState.Value == FriendInviteState.Normal)
            {
                xGameUtility.TSingleton<RoomSystem>.GetInstance().CurrentRoom.RequestInviteFriend(mCurFriend.FriendID);
            }
        }
    }
}
