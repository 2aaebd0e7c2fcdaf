/*
 * Describes the player in one room seat, with identity and display fields that can only be set
 * inside the assembly, and a ready-state notifier that starts false.
 */
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomPlayer
    {
        /// <summary>
        /// CustomRoom.NotifyPlayerReady sets this to true; RequestReady and _CheckAllReady read it
        /// to decide whether to send their requests.
        /// </summary>
        private TSimpleNotifier<bool> mReadyState = new TSimpleNotifier<bool>(false);

        public int CharID
        {
            get;
            internal set;
        }

        public string CharName
        {
            get;
            internal set;
        }

        public int CountryID
        {
            get;
            internal set;
        }

        public int ServerID
        {
            get;
            internal set;
        }

        public int CharHead
        {
            get;
            internal set;
        }
        public int HeadFrame
        {
            get;
            internal set;
        }
        public int corpsServerID
        {
            get;
            internal set;
        }
        public int corpsIconID
        {
            get;
            internal set;
        }
        public TSimpleNotifier<bool> ReadyState
        {
            get { return this.mReadyState; }
        }

        public void Dispose()
        {
        }
    }
}
