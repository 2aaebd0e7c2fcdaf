using selneRo.RemoteScript;

#if TOOL_BUILD
namespace selneRo.GameLogic.Others.UserSuggestSystem
{
    //建议类型
    public enum SuggestType
    {
        Suggest     = 0,
        Bug         = 1,
    }   
    //记录类型
    public enum RecordType
    {
        Question    = 0,
        Reply       = 1,
    }

    //时间管理类
    public struct CommitParam
    {
        public float suggest_commitTime;
        public float bug_commitTime;
    }

    //问题记录
    public struct QuestionRecordParam
    {
        public RecordType recordType;
        public string recordContent;
    }

    //建议数据
    public struct SuggestData
    {
        public SuggestType suggestType;
        public int ID;
        public string Content;
    }
}
#endif
