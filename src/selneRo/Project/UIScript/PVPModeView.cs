/*
 * Game state for GAME_STATE_PVP_MODE that shows the ModePanel on entry. On exit it runs the base
 * hook and then hides the panel for every next state.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class PVPModeView : GameBaseState
    {        
        public PVPModeView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_PVP_MODE; }
        }

        public override void OnPreEnter(GameState lastState)
        {
            base.OnPreEnter(lastState);
            if(lastState == GameState.GAME_STATE_HALL)
            {

            }
        }

        public override void OnEnter(GameState lastState)
        {
            // OnPreEnter has already run by now with the same previous state.
            PlayerUIManager.UIManager.Instance.GetPanel<ModePanel>(UIDefine.ModePrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            if (nextState == GameState.GAME_STATE_HALL)
            {

            }
			// Placed after the hall check, so it applies to every target.
			PlayerUIManager.UIManager.Instance.GetPanel<ModePanel>(UIDefine.ModePrefab).Hide();
        }    
    }
}
