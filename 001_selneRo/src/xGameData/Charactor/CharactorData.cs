namespace xGameData.Charactor
{
    public class CharactorData
    {
    }
}
