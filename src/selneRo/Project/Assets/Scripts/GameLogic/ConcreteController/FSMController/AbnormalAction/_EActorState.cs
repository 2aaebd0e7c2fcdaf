namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control). Invincible
    /// is read as can be hit (3011): a hit-fly or lethargy goes on only while it reads true.
    /// AbnormalMove is moving (3001). The shield and stop bits of a lethargy have no such flag
    /// and get ids below that range, so setting them does nothing.
    /// </summary>
    public enum _EActorState
    {
        Invincible = 3011,
        AbnormalMove = 3001,
        AbnormalSuper = 1,
        AbnormalStop = 2,
    }
}
