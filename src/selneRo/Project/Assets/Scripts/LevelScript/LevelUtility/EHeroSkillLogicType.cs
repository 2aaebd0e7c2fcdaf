using xGameData.Animation;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// KeyAction values of an attack clip's logic key: EHSL_ATTACK is the key that completes
    /// the attack (2); lower keys land the hit.
    /// </summary>
    public enum EHeroSkillLogicType
    {
        EHSL_ATTACK = (int)AnimationKeyDefine.KeyLogicAction.KLA_ATTACK_COMPLETE,
    }
}
