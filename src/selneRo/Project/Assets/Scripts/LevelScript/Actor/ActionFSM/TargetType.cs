#region


#endregion

namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM
{
    /// <summary>
    /// TT_NONE is 0 and is the default; a separate TargetType exists in the Condition namespace.
    /// </summary>
    public enum TargetType
    {
        TT_NONE,
        TT_DEFAULT,
        TT_HERO,
        TT_BUILDING,
        TT_SODILER,
        TT_AUTO,
        /// <summary>
        /// The spellings the attack button (which has the target controller find a target by
        /// itself) and the target controller use.
        /// </summary>
        NORMAL_ATTACK = TT_AUTO,
        TT_CANCEL = TT_NONE,
    }
}
