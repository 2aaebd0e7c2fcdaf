/*
 * Reports a used skill by its SkillID and SkillIndex. Clear zeroes both, so a cleared instance
 * matches a newly built one.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// A skill that was really used.
    /// </summary>
    public class UseSkillSuccessArgs : TEventArgs<UseSkillSuccessArgs>, IClear
    {
        public int SkillID;
        public int SkillIndex;

        public UseSkillSuccessArgs() { }

        public void Clear()
        {
            SkillID = 0;
            SkillIndex = 0;
        }
    }
}
