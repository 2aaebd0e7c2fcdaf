/*
 * Event arguments carrying two integers, cluid and insid; Clear leaves both unchanged.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class ClusterArgs : TEventArgs<ClusterArgs>, IClear
    {
        public int cluid;
        public int insid;
        public ClusterArgs() { }

        public void Clear()
        {

        }
    }
}
