using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class RemoveBuffArgs : TEventArgs<RemoveBuffArgs>, IClear
    {
        public RemoveBuffArgs() { }

        public void Clear()
        {
        }
    }
}
