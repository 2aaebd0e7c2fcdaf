/*
 * State enums for character movement, battle, fight and animation, plus the group IDs that name
 * those four sets.
 */
namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM
{
    public enum ECharactorAnimState
    {
        /// <summary>
        /// AnimMax is 0, so the animation group defines no states.
        /// </summary>
        AnimMax = 0,
    }

    public enum ECharactorBattleState
    {
        Battle_Idle = 0,
        Battle_Attack = 1,
        /// <summary>
        /// Skill states take 2 to 23, 22 values, between Battle_Attack and Battle_Hit.
        /// </summary>
        BattleSkill_Begin = 2,
        BattleSkill_End = 23,
        Battle_Hit = 24,
        Battle_Dead = 25,
        BattleMax = 26,
    }

    public enum ECharactorFighState
    {
        Fight_Idle = 0,
        Fight_Battle = 1,
    }

    public enum ECharactorMoveState
    {
        Move_Stand = 0,
        Move_Walk = 1,
        Move_Run = 2,
        Move_ReverseWalk = 3,
        Move_ReverseRun = 4,
        MoveMax = 5,
    }

    public enum ECharactorStateGroupDefine
    {
        MoveState = 0,
        AnimationState = 1,
        BattleState = 2,
        FightState = 3,
        StateGroupMax = 4,
    }
}
