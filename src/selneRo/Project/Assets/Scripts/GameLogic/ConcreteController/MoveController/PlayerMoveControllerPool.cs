/*
 * Hands out pooled player move controllers already initialised with an animation name and a rate.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    public class PlayerMoveControllerPool : TPoolClass<PlayerMoveController>
    {
        public static PlayerMoveController AutoCreate(string animName, float fRate = 1f)
        {
            // The instance is taken from the pool and Init runs before it is returned; fRate
            // defaults to 1.
            PlayerMoveController newAIController = TPoolClass<PlayerMoveController>.AutoCreate();
            newAIController.Init(animName, fRate);
            return newAIController;
        }
    }
}
