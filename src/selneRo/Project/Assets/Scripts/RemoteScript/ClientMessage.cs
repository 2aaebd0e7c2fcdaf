namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands of the free equipment choice on death (BattleFreeEquipSystem).
    /// </summary>
    enum ClientMessage
    {
        MESSAGE_REQ_SWITCH_EQUIP = (int)EPvpSubProtcol.PVP_SUB_CHANGE_FREE_EQUIP,
        MESSAGE_REQ_GET_EQUIP = (int)EPvpSubProtcol.PVP_SUB_GET_FREE_EQUIP,
    }
}
