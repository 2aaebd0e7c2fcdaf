using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class HitTargetArgs : TEventArgs<HitTargetArgs>, IClear
    {
        public HitTargetArgs() { }

        public void Clear()
        {
        }
    }
}
