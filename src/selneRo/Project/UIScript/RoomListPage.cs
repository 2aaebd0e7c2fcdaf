namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Pages of the room list; the menu button named "1" opens page 1 (None is no page).
    /// </summary>
    public enum RoomListPage
    {
        None,
        NormalRoomPage,
        FriendRoomPage,
    }
}
