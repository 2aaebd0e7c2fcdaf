/*
 * Game state for GAME_STATE_GROUP_INVITE that shows the GroupInvitePanel when entered. On leaving
 * for any other state, it runs the base OnExit and then hides the panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    public class GroupInviteView : GameBaseState
    {        
        public GroupInviteView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_GROUP_INVITE; }
        }

        /// <summary>
        /// The previous state is ignored; the panel opens the same way from any state.
        /// </summary>
        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<GroupInvitePanel>(UIDefine.GroupInvitePrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
			PlayerUIManager.UIManager.Instance.GetPanel<GroupInvitePanel>(UIDefine.GroupInvitePrefab).Hide();
        }    
    }
}
