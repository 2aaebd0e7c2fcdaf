namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3003
    /// attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden, 3020 attack
    /// forbidden (a tower clears it before it attacks), 3022 turning (stuns clear it), 3024
    /// switching target by itself, 3025 can be targeted, 3027 acting (the FSM changes action only
    /// while it is set), 3029 under control); the physical
    /// state is the moving flag.  The other names have no such flag and get ids below that
    /// range, so reading them fails and setting them does nothing.
    /// </summary>
    public enum FSMStateType
    {
        FSMVariable_ActorCanMoveState = 3001,
        FSMVariable_ActorCanRotateState = 3022,
        FSMVariable_ActorCanControlState = 3029,
        FSMVariable_IsCanPhysicalState = FSMVariable_ActorCanMoveState,
        FSMVariable_ActorCanSkillInterruptState,
    }
}
