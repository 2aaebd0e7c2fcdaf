namespace xGameData.Skill
{
    public class SkillModelDefine
    {
    }
}
