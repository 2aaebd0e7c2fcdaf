/*
 * Carries one instant-effect kind and one buff-effect kind for the removal request. Clear sets
 * both back to the zero value of their enums, which is also what a new instance starts with.
 */
using xGameData.SkillEffect;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Request to end an abnormal action of the given kind.
    /// </summary>
    public class RemoveAbnormalArgs : TEventArgs<RemoveAbnormalArgs>, IClear
    {
        public SkillEffectDataDefine.EInstEffectType instEffect = default(SkillEffectDataDefine.EInstEffectType);
        public SkillEffectDataDefine.EBuffEffectType buffEffect = default(SkillEffectDataDefine.EBuffEffectType);

        public RemoveAbnormalArgs() { }

        public void Clear()
        {
            // Both kinds are reset together, so a cleared instance keeps neither kind from an
            // earlier request.
            instEffect = default(SkillEffectDataDefine.EInstEffectType);
            buffEffect = default(SkillEffectDataDefine.EBuffEffectType);
        }
    }
}
