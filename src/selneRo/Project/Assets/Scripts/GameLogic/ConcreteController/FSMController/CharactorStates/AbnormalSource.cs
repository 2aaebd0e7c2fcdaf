using xGameData.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// The effect that put a character into an abnormal state.
    /// </summary>
    public class AbnormalSource
    {
        public SkillEffectDataDefine.EInstEffectType instEffect;
        public SkillEffectDataDefine.EBuffEffectType buffEffect;
    }
}
