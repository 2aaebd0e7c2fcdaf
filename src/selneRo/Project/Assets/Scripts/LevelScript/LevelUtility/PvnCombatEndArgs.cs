/*
 * Event arguments carrying the winning team's number in winTeam; Clear leaves it unchanged.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class PvnCombatEndArgs : TEventArgs<PvnCombatEndArgs>, IClear
    {
        public int winTeam;

        public PvnCombatEndArgs() { }

        public void Clear()
        {

        }
    }
}
