using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class AddAbnormalArgs : TEventArgs<AddAbnormalArgs>, IClear
    {
        public AddAbnormalArgs() { }

        public void Clear()
        {
        }
    }
}
