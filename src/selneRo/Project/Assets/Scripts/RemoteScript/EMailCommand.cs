/*
 * Holds the mail sub-commands for listing, taking attachments, deleting and marking mail read.
 * Taking an attachment uses the general MailSubProctcol_MailOperation value, not a value of its
 * own.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Mail (27) sub-commands (MailSystem).
    /// </summary>
    enum EMailCommand
    {
        OT_MAILNOTICE_CG_GETMAILLIST = (int)EMailNoticeSubProtcol.MailSubProctcol_RequestMail,
        OT_MAILNOTICE_CG_RECEIVEMAILITEMATTACHMENT = (int)EMailNoticeSubProtcol.MailSubProctcol_MailOperation,
        OT_MAILNOTICE_CG_DELETEMAIL = (int)EMailNoticeSubProtcol.MailSubProctcol_DeleteMail,
        OT_MAILNOTICE_CG_READED = (int)EMailNoticeSubProtcol.MailSubProctcol_ReadMail,
    }
}
