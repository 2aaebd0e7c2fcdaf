/*
 * Game state for GAME_STATE_PACKAGE_AWARD that shows the PackageAwardPanel on entry. On exit it
 * hides both the UserSuggestPanel and the PackageAwardPanel, whatever the next state is.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class PackageAwardView : GameBaseState
    {        
        public PackageAwardView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_PACKAGE_AWARD; }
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
            // The previous state is not consulted.
            PlayerUIManager.UIManager.Instance.GetPanel<PackageAwardPanel>(UIDefine.PackageAwardPanelPrb).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            if (nextState == GameState.GAME_STATE_HALL)
            {
                
            }
            else if (nextState == GameState.GAME_STATE_MSG_INVITE)
            {

            }
            // Hides the suggestion panel first and then this state's own panel; neither step
            // depends on which state comes next.
            PlayerUIManager.UIManager.Instance.GetPanel<UserSuggestPanel>(UIDefine.SuggestPanelPrefab).Hide();
            PlayerUIManager.UIManager.Instance.GetPanel<PackageAwardPanel>(UIDefine.PackageAwardPanelPrb).Hide();
        }    
    }
}
