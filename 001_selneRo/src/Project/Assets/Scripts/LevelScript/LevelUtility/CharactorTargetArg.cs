using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class CharactorTargetArg : TEventArgs<CharactorTargetArg>, IClear
    {
        public CharactorTargetArg() { }

        public void Clear()
        {
        }
    }
}
