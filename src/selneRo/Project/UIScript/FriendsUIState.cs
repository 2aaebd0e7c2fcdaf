namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Sub-panel shown by FriendsPanel; None shows none.
    /// </summary>
    public enum FriendsUIState
    {
        None,
        MyFriends,
        AddFriends,
        GroupMode,
        NearFriends,
    }
}
