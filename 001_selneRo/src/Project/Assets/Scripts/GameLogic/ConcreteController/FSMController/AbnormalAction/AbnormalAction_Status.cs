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
    }

    /// <summary>
    /// Implicit values 0 and 1.
    /// </summary>
    public enum SpriteType
    {
        Sprite_Line,
        Sprite_Para,
    }
}
