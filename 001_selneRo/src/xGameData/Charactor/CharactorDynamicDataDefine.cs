namespace xGameData.Charactor
{
    public class CharactorDynamicDataDefine
    {
    }
}
