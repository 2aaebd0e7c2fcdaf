/*
 * Names the newly controlled actor, the one before it and the team; Clear sets all three back to
 * 0.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// The actor a team controls changed.
    /// </summary>
    public class ActiveActorChangeArgs : TEventArgs<ActiveActorChangeArgs>, IClear
    {
        public int ActorInstID;
        /// <summary>
        /// Holds the id the team controlled before ActorInstID.
        /// </summary>
        public int LastInstID;
        public int TeamID;

        public ActiveActorChangeArgs() { }

        public void Clear()
        {
            ActorInstID = 0;
            LastInstID = 0;
            TeamID = 0;
        }
    }
}
