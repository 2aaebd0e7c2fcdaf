/*
 * Event arguments carrying three integers, roleid, intanceid and masterid, set by the raiser;
 * Clear resets none of them.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class PvpChangeModelArgs : TEventArgs<PvpChangeModelArgs>, IClear
    {

        public int roleid;

        public int intanceid;

        public int masterid;

        public PvpChangeModelArgs() { }

        public void Clear()
        {

        }
    }
}
