using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class AIDestoryInfo : TEventArgs<AIDestoryInfo>, IClear
    {
        public AIDestoryInfo() { }

        public void Clear()
        {
        }
    }
}
