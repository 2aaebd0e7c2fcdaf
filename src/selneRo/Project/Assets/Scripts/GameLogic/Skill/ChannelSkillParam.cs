using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill
{
    /// <summary>
    /// A channelled skill of the main hero starting (type 1) or ending (type 0), with the
    /// skill's index.
    /// </summary>
    public class ChannelSkillParam : TEventArgs<ChannelSkillParam>
    {
        public int SkillIndex;
        public int SkillChannelType;
    }
}
