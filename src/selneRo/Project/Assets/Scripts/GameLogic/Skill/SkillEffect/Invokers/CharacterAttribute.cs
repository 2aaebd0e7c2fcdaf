using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Actor data ids an attribute damage reads.
    /// </summary>
    public static class CharacterAttribute
    {
        /// <summary>
        /// Life steal and spell vamp.
        /// </summary>
        public enum AttributeDef
        {
            HP_ABSORB_RATE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2461,
            MP_ABSORB_RATE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2471,
        }
    }
}
