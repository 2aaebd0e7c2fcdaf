namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-commands of the amulet requests (AmuletSystemMgr).
    /// </summary>
    enum eMessage
    {
        // sent by RequestLevelUpAmulet
        MESSAGE_AMULET_GET_REWARD = (int)EPlayerSubProtcol.USER_REQUEST_LEVELUP_AMULET,
        // sent with an instance id and a slot index when an amulet goes into a slot
        MESSAGE_AMULET_REFINE_UPLEVEL = (int)EPlayerSubProtcol.USER_REQUEST_EQUIP_AMULET,
        // sent by the dispose requests
        MESSAGE_AMULET_REFINE_REMOVE = (int)EPlayerSubProtcol.USER_REQUEST_DISPOSE_AMULET,
    }
}
