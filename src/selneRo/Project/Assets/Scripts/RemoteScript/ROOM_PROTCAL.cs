/*
 * Holds the same eight ERoomSubProtcol values as PROTOCAL_ROOM, but as short constants for
 * RoomManager; a value outside the short range would stop compilation, since constant casts are
 * checked.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Room (29) sub-commands of the older room path used by RoomManager.
    /// </summary>
    static class ROOM_PROTCAL
    {
        public const short ROOM_PROTCAL_CREATE_ROOM = (short)ERoomSubProtcol.RoomSubProtcol_CreateRoom;
        public const short ROOM_PROTCAL_INVITE = (short)ERoomSubProtcol.RoomSubProtcol_InviteFriend;
        public const short ROOM_PROTCAL_QUIT_ROOM = (short)ERoomSubProtcol.RoomSubProtcol_QuitRoom;
        public const short ROOM_PROTCAL_JOIN_ROOM = (short)ERoomSubProtcol.RoomSubProtcol_JoinRoom;
        public const short ROOM_PROTCAL_READY = (short)ERoomSubProtcol.RoomSubProtcol_Ready;
        /// <summary>
        /// ROOM_PROTCAL_CHANGE_POSITON_STATE takes RoomState and the next constant takes ChangePos;
        /// keep the two apart despite their near names.
        /// </summary>
        public const short ROOM_PROTCAL_CHANGE_POSITON_STATE = (short)ERoomSubProtcol.RoomSubProtcol_RoomState;
        public const short ROOM_PROROOL_CHANGE_POSITON = (short)ERoomSubProtcol.RoomSubProtcol_ChangePos;
        public const short ROOM_PROTCAL_START_GAME = (short)ERoomSubProtcol.RoomSubProtcol_StartGame;
    }
}
