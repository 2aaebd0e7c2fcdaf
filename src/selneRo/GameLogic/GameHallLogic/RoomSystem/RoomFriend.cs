/*
 * Holds one invitable friend's identity and a notifier for its invite state, which starts as
 * Normal; CustomRoom fills the fields and InviteFriendList changes the state.
 */
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomFriend
    {
        /// <summary>
        /// Exposed only through CurrentState, so callers change its Value rather than replace the
        /// notifier.
        /// </summary>
        private TSimpleNotifier<FriendInviteState> mCurState = new TSimpleNotifier<FriendInviteState>(FriendInviteState.Normal);

        public int FriendID
        {
            get;
            internal set;
        }

        public string FriendName
        {
            get;
            internal set;
        }

        public int ServerID
        {
            get;
            internal set;
        }

        public int FriendHead
        {
            get;
            internal set;
        }
        public int CountryID
        {
            get;
            internal set;
        }

        public TSimpleNotifier<FriendInviteState> CurrentState
        {
            get { return this.mCurState; }
        }

        public void Dispose()
        {
        }
    }
}
