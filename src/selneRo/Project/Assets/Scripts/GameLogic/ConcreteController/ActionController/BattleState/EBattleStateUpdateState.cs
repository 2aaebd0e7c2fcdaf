/*
 * Two results of a battle state update: still updating, or finished.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleState
{
    public enum EBattleStateUpdateState
    {
        BattleStateUpdate,

        BattleStateFinished,
    }
}
