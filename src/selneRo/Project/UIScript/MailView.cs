/*
 * Game state class reporting GAME_STATE_MESSAGE_BOX with no lifecycle hooks of its own, so all the
 * base hooks apply.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    public class MailView : GameBaseState
    {
        public MailView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_MESSAGE_BOX; }
        }
    }
}
