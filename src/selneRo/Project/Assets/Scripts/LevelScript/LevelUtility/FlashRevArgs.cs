/*
 * Event arguments carrying a single instance ID in intanceid; Clear leaves it unchanged.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// 闪现副本事
    /// </summary>
    public class FlashRevArgs : TEventArgs<FlashRevArgs>, IClear
    {
    
        public int intanceid;
        public FlashRevArgs() { }

        public void Clear()
        {

        }
    }
}
