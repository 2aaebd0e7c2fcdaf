using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class CombatEndArgs : TEventArgs<CombatEndArgs>, IClear
    {
        public CombatEndArgs() { }

        public void Clear()
        {
        }
    }
}
