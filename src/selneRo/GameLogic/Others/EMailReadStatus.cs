namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// Read flag of a mail as the server sends it.
    /// </summary>
    public enum EMailReadStatus
    {
        OT_MAILNOTICE_READ_EMAILTYPE_UNREAD = 0,
        OT_MAILNOTICE_READ_EMAILTYPE_READED = 1,
    }
}
