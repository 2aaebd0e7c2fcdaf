using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class DeadEventArgs : TEventArgs<DeadEventArgs>, IClear
    {
        public DeadEventArgs() { }

        public void Clear()
        {
        }
    }
}
