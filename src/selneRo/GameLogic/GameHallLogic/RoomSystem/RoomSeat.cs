/*
 * Represents one seat, fixed by team and position, together with its current occupant. Every
 * occupant change goes through UpdateSeatPlayerInfo, which records the previous occupant's CharID
 * and then raises OnSeatPlayerChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomSeat
    {
        public int TeamID
        {
            get;
            private set;
        }

        public int SeatPosition
        {
            get;
            private set;
        }
        private RoomPlayer mRoomPlayer = null;

        public RoomPlayer RoomPlayer
        {
            get { return this.mRoomPlayer; }
        }

        /// <summary>
        /// 0 means the seat was empty before the last update; InviteFriendList relies on this to
        /// tell entries from exits.
        /// </summary>
        public int LastPlayerID
        {
            get;
            private set;
        }

        private UnityAction mOnSeatPlayerChanged = null;

        /// <summary>
        /// Custom accessors keep the handlers in a private delegate that Delegate.Combine and
        /// Delegate.Remove rebuild.
        /// </summary>
        public event UnityAction OnSeatPlayerChanged
        {
            add
            {
                this.mOnSeatPlayerChanged = (UnityAction)System.Delegate.Combine(this.mOnSeatPlayerChanged, value);
            }
            remove
            {
                this.mOnSeatPlayerChanged = (UnityAction)System.Delegate.Remove(this.mOnSeatPlayerChanged, value);
            }
        }

        public RoomSeat(int teamId, int seatPostion)
        {
            TeamID = teamId;
            SeatPosition = seatPostion;
        }

        public void UpdateSeatPlayerInfo(RoomPlayer roomPlayer)
        {
            // Read before the player is replaced: replacing player 1001 with null leaves
            // LastPlayerID 1001 and RoomPlayer null. Listeners fire even when the same player is
            // set again.
            this.LastPlayerID = ((mRoomPlayer == null) ? 0 : mRoomPlayer.CharID);
            this.mRoomPlayer = roomPlayer;
            _NotifySeatPlayerChanged();
        }

        private void _NotifySeatPlayerChanged()
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            UnityAction action = this.mOnSeatPlayerChanged;
            if (null != action)
            {
                action();
            }
        }

        public void Dispose()
        {

        }
    }

}
