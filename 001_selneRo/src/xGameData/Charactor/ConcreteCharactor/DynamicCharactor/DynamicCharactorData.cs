namespace xGameData.Charactor.ConcreteCharactor.DynamicCharactor
{
    public class DynamicCharactorData : CharactorData
    {
    }
}
