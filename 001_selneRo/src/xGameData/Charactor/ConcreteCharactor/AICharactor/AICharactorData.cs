namespace xGameData.Charactor.ConcreteCharactor.AICharactor
{
    public class AICharactorData : CharactorData
    {
    }
}
