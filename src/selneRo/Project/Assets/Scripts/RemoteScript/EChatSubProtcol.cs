/*
 * Sub-codes 1 to 3 for chat and question-and-answer messages.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 聊天的子协议码
     */
    enum EChatSubProtcol
    {
        ChatSubProtcol_Chat = 1,
        QA_NotifyNewReply = 2,
        QA_RequestQuestionRecord=3,
    }
}
