/*
 * Reports a buff added to an actor, with the buff data id and its creator's id, team and type;
 * Clear zeroes the ints and releases the buff reference.
 */
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// A buff added to an actor.
    /// </summary>
    public class AddBuffArgs : TEventArgs<AddBuffArgs>, IClear
    {
        /// <summary>
        /// Null after construction and after Clear.
        /// </summary>
        public DynamicActorBuff buff;
        public int iBuffDataID;
        public int iCreatorID;
        public int iCreatorTeam;
        public int eCreatorType;

        public AddBuffArgs() { }

        public void Clear()
        {
            buff = null;
            iBuffDataID = 0;
            iCreatorID = 0;
            iCreatorTeam = 0;
            eCreatorType = 0;
        }
    }
}
