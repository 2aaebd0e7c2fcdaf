namespace xGameData.Charactor
{
    public class CharactorSkillModel
    {
    }
}
