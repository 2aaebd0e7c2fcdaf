/*
 * Two cost kinds for a country change, numbered from 1, so 0 matches neither.
 */
namespace selneRo.Project.Assets.Scripts.DataManager
{
    public enum ChanageCountryCost
    {
        CostGold = 1,
        CostGredit = 2,
    }
}
