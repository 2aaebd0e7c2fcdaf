/*
 * Game state for GAME_STATE_LOGIN that shows the MenuPanel when entered; it overrides no exit
 * hook, so leaving it hides nothing here.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    public class LoginView : GameBaseState
    {
        public LoginView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_LOGIN; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<MenuPanel>(UIDefine.MenuPrefab).Show();
        }
    }
}
