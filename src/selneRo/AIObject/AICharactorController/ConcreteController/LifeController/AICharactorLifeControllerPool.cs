/*
 * Pool type for AICharactorLifeController instances.
 */
using xGameUtility;

namespace selneRo.AIObject.AICharactorController.ConcreteController.LifeController
{
    class AICharactorLifeControllerPool : TPoolClass<AICharactorLifeController>
    {
    }
}
