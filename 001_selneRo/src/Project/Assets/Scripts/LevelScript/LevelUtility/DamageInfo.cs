using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class DamageInfo : TEventArgs<DamageInfo>, IClear
    {
        public DamageInfo() { }

        public void Clear()
        {
        }
    }
}
