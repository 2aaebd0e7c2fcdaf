/*
 * Asks to switch an actor's target to another instance of a given target type; Clear sets the id
 * to 0 and the type back to TT_NONE, its starting value.
 */
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Request to change an actor's target.
    /// </summary>
    public class CharactorTargetArg : TEventArgs<CharactorTargetArg>, IClear
    {
        public int TargetInstanceID;
        public TargetType targetType = TargetType.TT_NONE;

        public CharactorTargetArg() { }

        public void Clear()
        {
            TargetInstanceID = 0;
            targetType = TargetType.TT_NONE;
        }
    }
}
