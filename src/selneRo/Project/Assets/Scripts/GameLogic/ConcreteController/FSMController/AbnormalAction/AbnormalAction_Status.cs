namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// MOVING is 0 and is the default.
    /// </summary>
    public enum CANMOVE
    {
        MOVING,

        UNMOVING,
    }

    /// <summary>
    /// Running is 0 and is the default.
    /// </summary>
    public enum EBehaviourState
    {
        Running,

        Finished,

        Break,
        /// <summary>
        /// The state a hit-back asks the abnormal table about: the abnormal action status.
        /// </summary>
        INTERVAL_HITBACK = (int)selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.ActorActionStatus.AS_ABNORMAL,
    }

    /// <summary>
    /// Implicit values 0 and 1.
    /// </summary>
    public enum SpriteType
    {
        Sprite_Line,
        Sprite_Para,
        /// <summary>
        /// No sprint yet.
        /// </summary>
        SPRITE_NONE = -1,
    }
}
