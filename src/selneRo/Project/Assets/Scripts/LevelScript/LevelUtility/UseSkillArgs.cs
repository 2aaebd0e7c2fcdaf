/*
 * Pairs a skill ID, SkilID, with its SkillParam. Clear zeroes the ID and drops the param
 * reference, leaving the state of a new instance.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Request to use a skill.
    /// </summary>
    public class UseSkillArgs : TEventArgs<UseSkillArgs>, IClear
    {
        public int SkilID;
        public SkillParam param;

        public UseSkillArgs() { }

        public void Clear()
        {
            SkilID = 0;
            param = null;
        }
    }
}
