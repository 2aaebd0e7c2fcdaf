namespace selneRo.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Observer game state carried by CombatOBGameStateRev.
    /// </summary>
    enum eSend2ClientMsgType
    {
        S2CTip_MsgType_FightInProgress,
    }
}
