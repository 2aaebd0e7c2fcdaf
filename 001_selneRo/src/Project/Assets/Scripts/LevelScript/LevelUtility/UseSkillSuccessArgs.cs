using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class UseSkillSuccessArgs : TEventArgs<UseSkillSuccessArgs>, IClear
    {
        public UseSkillSuccessArgs() { }

        public void Clear()
        {
        }
    }
}
