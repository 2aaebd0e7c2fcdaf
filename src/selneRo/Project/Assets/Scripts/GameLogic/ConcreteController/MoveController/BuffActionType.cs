using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Ids an auto attack reads: the state flag id that allows attacking (3003), and the
    /// dynamic data id of the extra reach of the first skill; the next skills follow it by
    /// skill index, as in HeroSkillModel, and the value is in thousandths.
    /// </summary>
    public enum BuffActionType
    {
        ATTACK_ENABLE = 3003,
        SKILL_1_1_MAX_DIS = (int)CharactorDynamicDataDefine.CDYD_SKILL_RANGE_EXT_ACC,
    }
}
