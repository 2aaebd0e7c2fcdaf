/*
 * Game state for GAME_STATE_HONOR that shows the HonorPanel on entry and hides it on exit.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class HonorView : GameBaseState
    {        
        public HonorView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_HONOR; }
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
            PlayerUIManager.UIManager.Instance.GetPanel<HonorPanel>(UIDefine.HonorPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            if (nextState == GameState.GAME_STATE_HALL)
            {
                
            }
            else if (nextState == GameState.GAME_STATE_MSG_INVITE)
            {
                // Looked up by type and checked before hiding, so nothing is called when the
                // lookup finds no panel.
                HonorPanel panel = PlayerUIManager.UIManager.Instance.GetPanelWithType<HonorPanel>();
                if (panel)
                {
                    panel.Hide();
                }
            }
			// Runs for every next state, so when going to the message invite state the panel is
			// hidden twice.
			PlayerUIManager.UIManager.Instance.GetPanel<HonorPanel>(UIDefine.HonorPrefab).Hide();
        }    
    }
}
