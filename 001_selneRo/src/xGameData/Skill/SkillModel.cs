namespace xGameData.Skill
{
    public class SkillModel
    {
    }
}
