namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 邮件的子协议码
     */
	enum EMailNoticeSubProtcol
	{
        //请求邮件
        MailSubProctcol_RequestMail = 1,
        //邮件的相关操作
        MailSubProctcol_MailOperation = 2,
        //删除邮件
        MailSubProctcol_DeleteMail = 3, 
        //已读邮件
        MailSubProctcol_ReadMail = 4
	}
}
