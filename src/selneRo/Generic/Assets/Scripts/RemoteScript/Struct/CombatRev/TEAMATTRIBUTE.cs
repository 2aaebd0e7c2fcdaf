#if TOOL_BUILD
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// 描述：队伍属性 组播通知类型枚举
    /// </summary>
    public enum TEAMATTRIBUTE
    {
        TeamAttr_Money = 1, //enum TEAMATTR_TYPE
        TeamAttr_Score = 3,
        TeamAttr_DeadTimes = 4,//死亡次数
        TeamAttr_Exp = 5,
        TeamAttr_Level = 6,
        TeamAttr_MainHeroId = 7,
        TeamAttr_ExpLimit = 8,//经验上限
        TeamAttr_killHeroTimes = 9, // 0.1.0新增需求，总击杀英雄数
        TeamAttr_HerokillSoldierTimes = 10, // 0.1.0新增需求，总击杀小兵数
        TeamAttr_IntMax,
    };
}
#endif
