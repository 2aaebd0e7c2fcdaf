using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    // <summary>
    // Class SocialView.
    // </summary>
    public class SocialView : GameBaseState
    {
        // <summary>
        /// Initializes a new instance of the <see cref="SocialView" /> class.
        /// </summary>
        public SocialView()
        {
        }

        /// <summary>
        /// Gets the state type.
        /// </summary>
        /// <value>The state type.</value>
        public override GameState StateType
        {
            get { return GameState.GAME_STATE_SOCIAL; }
        }

        /// <summary>
        /// Called on pre enter.
        /// </summary>
        /// <param name="lastState">Last state.</param>
        public override void OnPreEnter(GameState lastState)
        {
            base.OnPreEnter(lastState);
            if (lastState == GameState.GAME_STATE_HALL)
            {
                
            }
        }

        /// <summary>
        /// Called on enter.
        /// </summary>
        /// <param name="lastState">Last state.</param>
        public override void OnEnter(GameState lastState)
        {
            // Shows the friends panel. The hall and group invite branches in OnPreEnter and OnExit
            // have no effect.
            PlayerUIManager.UIManager.Instance.GetPanel<FriendsPanel>(UIDefine.FriendsPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            if (nextState == GameState.GAME_STATE_HALL)
            {
                
            }
            else if(nextState == GameState.GAME_STATE_GROUP_INVITE)
            {

            }
            else if (nextState == GameState.GAME_STATE_MSG_INVITE)
            {
                GroupModePanel groupModePanel = PlayerUIManager.UIManager.Instance.GetPanelWithType<GroupModePanel>();
                // Uses Unity's overloaded bool conversion, which is also false for a destroyed
                // panel.
                if (groupModePanel)
                {
                    groupModePanel.Hide();
                }
            }

			// The friends panel is hidden on every exit, whatever the next state is.
			PlayerUIManager.UIManager.Instance.GetPanel<FriendsPanel>(UIDefine.FriendsPrefab).Hide();
        }
    }
}
