namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-command of the special attack state sync (PlayerInputController).
    /// </summary>
    enum CommunicationProtocolType
    {
        FSMStateChange = (int)EPvpSubProtcol.PVP_SUB_PVPHEROPOSTION,
    }
}
