namespace xGameData.TriggerEvent
{
    /// <summary>
    /// One action of a trigger: what to do, on whom, and the parameter the action takes.
    /// </summary>
    public class TriggerAction
    {
        public TriggerDefine.TriggerActionType ActionType;
        public TriggerDefine.TriggerActionTargetType TargetType;
        public int ActionParam;
    }
}
