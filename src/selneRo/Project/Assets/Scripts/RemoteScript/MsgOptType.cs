namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Operation type carried as the fourth argument of PvpOpMsgSynSend.
    /// </summary>
    enum MsgOptType
    {
        MsgOpt_Untie,
    }
}
