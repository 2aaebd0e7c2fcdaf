namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 广播的子协议码
     */
	enum EBroadcastSubProtcol
	{
        //广播消息
        BroadcastSubProtcol_NotifyMessage = 1
	}
}
