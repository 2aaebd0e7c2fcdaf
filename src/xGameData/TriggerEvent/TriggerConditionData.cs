namespace xGameData.TriggerEvent
{
    /// <summary>
    /// One condition of a trigger: a value of the event (SourceType, SourceValue) compared with a
    /// fixed value or one of the actor's (TargetType, TargetValue).
    /// </summary>
    public class TriggerConditionData
    {
        public TriggerConditionSourceType SourceType;
        public int SourceValue;
        public TriggerDefine.TriggerConditionCompareType CompareType;
        public TriggerDefine.TriggerConditionTargetType TargetType;
        public int TargetValue;
    }
}
