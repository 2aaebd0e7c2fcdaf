/*
 * The base for social view states: Enter and Exit do nothing by default, and each subclass must
 * report its SocialStateType.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates
{
    public abstract class SocialBaseState
    {
        public virtual void Enter()
        {

        }

        public virtual void Exit()
        {

        }

        public abstract SocialStateType GetStateType();
    }
}
