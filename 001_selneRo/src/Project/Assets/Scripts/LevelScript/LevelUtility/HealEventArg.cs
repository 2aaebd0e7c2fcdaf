using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class HealEventArg : TEventArgs<HealEventArg>, IClear
    {
        public HealEventArg() { }

        public void Clear()
        {
        }
    }
}
