using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class UseSkillArgs : TEventArgs<UseSkillArgs>, IClear
    {
        public UseSkillArgs() { }

        public void Clear()
        {
        }
    }
}
