using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Actor data ids a skill selection compares; stamina is the XP pair.
    /// </summary>
    public enum ePropID
    {
        HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        MaxHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        MP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201,
        MaxMP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
        STA = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2301,
        LostSTA = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2303,
    }
}
