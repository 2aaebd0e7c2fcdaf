namespace xGameData.SkillEffect
{
    public class SkillEffectDataObject : UnityEngine.ScriptableObject
    {
    }
}
