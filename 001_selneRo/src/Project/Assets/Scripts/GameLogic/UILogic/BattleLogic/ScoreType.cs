#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic
{
    /// <summary>
    /// Default and KillHeroNum share value 0; Max is 4 and counts KillHeroNum to AssistNum.
    /// </summary>
    public enum ScoreType
    {
        Default = 0,
        KillHeroNum = 0,
        KillSoldierNum = 1,
        DeadTimes = 2,
        AssistNum = 3,
        Max = 4,
    }
}
