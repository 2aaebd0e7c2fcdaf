namespace xGameData.Charactor.ConcreteCharactor.DynamicCharactor
{
    public class DynamicCharactorCombatData
    {
    }
}
