using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class ChangeActionArgs : TEventArgs<ChangeActionArgs>, IClear
    {
        public ChangeActionArgs() { }

        public void Clear()
        {
        }
    }
}
