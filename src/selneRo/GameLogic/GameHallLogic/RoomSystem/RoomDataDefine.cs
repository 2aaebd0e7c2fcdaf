/*
 * Small room data types used in join requests and room list updates.
 */
namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomDataDefine
    {
        public struct RoomVerifyInfo
        {
            public int roomMode;
            public bool hasPassword;
        }

        public enum SearchRoomType
        {
            NormalRoom = 0,
            FriendRoom = 1,
            /// <summary>
            /// The spellings the room list uses.
            /// </summary>
            RoomTypeNormal = NormalRoom,
            /// <summary>
            /// Both aliases equal the first two members, so RoomSystem's checks against NormalRoom
            /// and FriendRoom accept them as well.
            /// </summary>
            RoomTypeFriend = FriendRoom,
        }
    }
}
