/*
 * Names a removed buff two ways, by its DynamicActorBuff object and by iBuffDataID. Clear drops
 * the object reference and zeroes the ID, matching a newly built instance.
 */
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// A buff removed from an actor.
    /// </summary>
    public class RemoveBuffArgs : TEventArgs<RemoveBuffArgs>, IClear
    {
        public DynamicActorBuff buff;
        public int iBuffDataID;

        public RemoveBuffArgs() { }

        public void Clear()
        {
            buff = null;
            iBuffDataID = 0;
        }
    }
}
