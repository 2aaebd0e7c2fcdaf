namespace xGameData.Skill
{
    public class SkillLevel
    {
    }
}
