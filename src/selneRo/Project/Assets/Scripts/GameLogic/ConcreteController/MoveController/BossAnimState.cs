/*
 * Boss animation phases numbered 0 to 3, with Boss_None last rather than 0.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    public enum BossAnimState
    {
        Boss_EnterBrithState,
        Boss_EnterBattleState,
        Boss_EnterStandState,
        Boss_None
    }
}
