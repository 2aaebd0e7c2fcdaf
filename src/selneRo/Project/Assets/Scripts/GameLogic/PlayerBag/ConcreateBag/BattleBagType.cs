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
        /// <summary>
        /// The names the battle screens use for the same bags: the hero's equipment, its consumables, its summoner items and its wards.
        /// </summary>
        BattleEquip = BattleEquipBag,
        Hero = BattleEquipBag,
        SpecialSlot = BattleEquipBag,
        BuyBag = BattleEquipBag,
        BATTLE_HERO_TALISMAN = BattleEquipBag,
        CONSUMABLE = BattleComsumeBag,
        OTHERS = BattleSummoerBag,
        BP_Photo = BattleEyeBag,
    }
}
