namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Room (29) sub-commands of the custom-room path (RoomSystem, RoomCreator, RoomSearcher).
    /// </summary>
    enum ERoomProtocol
    {
        RoomProtocol_RefreshRoomList = (int)ERoomSubProtcol.RequestRoomList,
        RoomProtocol_SearchRoom = (int)ERoomSubProtcol.RequestSearchRoom,
        RoomProtocol_CreateRoom = (int)ERoomSubProtcol.RequestCreateRoom,
        RoomProtocol_JoinRoom = (int)ERoomSubProtcol.RequestJoinRoom,
    }
}
