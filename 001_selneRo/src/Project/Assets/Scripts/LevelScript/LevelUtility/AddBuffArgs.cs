using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class AddBuffArgs : TEventArgs<AddBuffArgs>, IClear
    {
        public AddBuffArgs() { }

        public void Clear()
        {
        }
    }
}
