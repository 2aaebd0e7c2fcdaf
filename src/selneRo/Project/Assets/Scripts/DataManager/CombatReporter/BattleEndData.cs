/*
 * Per-player battle totals: hero kills, deaths, soldier kills, money and assists.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.CombatReporter
{
    public struct BattleEndData
    {
        public int killHeroNum;
        public int deadNum;
        public int killSoldierNum;
        public int battleMoney;
        public int assistNum;
    }
}
