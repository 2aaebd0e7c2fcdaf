#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag
{
    /// <summary>
    /// BattleEyeBag is explicitly 5, so values 3 and 4 are unused.
    /// </summary>
    public enum BattleBagType
    {
        BattleSummoerBag,
        BattleComsumeBag,
        BattleEquipBag,
        BattleEyeBag = 5,
    }
}
