
#if TOOL_BUILD

namespace selneRo.GameLogic.GM
{
    /// <summary>
    /// 指令结构
    /// </summary>
    public struct GMCommondData
    {
        public int index;
        public string cmd;
        public string desc;
        public string format;
    }
}
#endif
