using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class RemoveAbnormalArgs : TEventArgs<RemoveAbnormalArgs>, IClear
    {
        public RemoveAbnormalArgs() { }

        public void Clear()
        {
        }
    }
}
