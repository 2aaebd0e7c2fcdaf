namespace xGameData.Skill
{
    public class SkillDataObject : UnityEngine.ScriptableObject
    {
    }
}
