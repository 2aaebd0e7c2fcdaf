namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-commands of the depot requests (PlayerDepot).
    /// </summary>
    enum NetType
    {
        NET_C2G_PACKAGE_SELL_ITEM = (int)EPlayerSubProtcol.SELL_PROP_OUT_BATTLE,
        NET_C2G_UPDATE_WASH_INFO = (int)EPlayerSubProtcol.USER_WASH_PROP,
    }
}
