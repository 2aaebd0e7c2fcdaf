/*
 * Gives the older room path named numbers for eight room sub-commands; each member takes its value
 * from ERoomSubProtcol, so the number sent changes with that enum.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Room (29) sub-commands of the older room path used by NearRoomManager.
    /// </summary>
    enum PROTOCAL_ROOM
    {
        PROTOCAL_ROOM_CREATE = (int)ERoomSubProtcol.RoomSubProtcol_CreateRoom,
        PROTOCAL_ROOM_INVITE = (int)ERoomSubProtcol.RoomSubProtcol_InviteFriend,
        /// <summary>
        /// PROTOCAL_ROOM_QUITE carries the QuitRoom value; go by the right-hand value, not the left
        /// name.
        /// </summary>
        PROTOCAL_ROOM_QUITE = (int)ERoomSubProtcol.RoomSubProtcol_QuitRoom,
        PROTOCAL_ROOM_JOIN = (int)ERoomSubProtcol.RoomSubProtcol_JoinRoom,
        PROTOCAL_ROOM_READY = (int)ERoomSubProtcol.RoomSubProtcol_Ready,
        PROTOCAL_ROOM_OPRATION_STATE = (int)ERoomSubProtcol.RoomSubProtcol_RoomState,
        PROTOCAL_ROOM_EXCHANGE = (int)ERoomSubProtcol.RoomSubProtcol_ChangePos,
        PROTOCAL_ROOM_START = (int)ERoomSubProtcol.RoomSubProtcol_StartGame,
    }
}
