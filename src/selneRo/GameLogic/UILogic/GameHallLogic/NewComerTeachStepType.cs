using selneRo.Utility;
using selneRo.GameLogic.SelectTarget;

#if TOOL_BUILD
namespace selneRo.GameLogic.UILogic.GameHallLogic
{
    //服务器定义:新手教程步骤
    public enum NewComerTeachStepType
    {
        hightTeach      = 300,//300 第一场体验战斗
        realBattleTeach = 400,//400 第二场积分赛
        selectAbility   = 500,//500 创建角色完成
        teach3v3        = 600,//600 引导3v3
        teachGem        = 700,//700 引导宝石
        teachPlayerInfo = 800,//800 引导性格
        teahc5v5        = 950,//950 引导战场

        finsh           = 10000,
    }
}
#endif
