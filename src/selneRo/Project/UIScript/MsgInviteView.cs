/*
 * Game state for GAME_STATE_MSG_INVITE that shows the MsgInvitePanel on entry and hides it on
 * exit. The honor and social states do extra hiding in their own OnExit when this state is next.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class MsgInviteView : GameBaseState
    {        
        public MsgInviteView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_MSG_INVITE; }
        }

        /// <summary>
        /// Runs before OnEnter while the previous state is still current, so lastState names the
        /// state being left.
        /// </summary>
        public override void OnPreEnter(GameState lastState)
        {
            base.OnPreEnter(lastState);
            if(lastState == GameState.GAME_STATE_HALL)
            {
                
            }
            else if(lastState == GameState.GAME_STATE_HONOR)
            {

            }
            else if(lastState == GameState.GAME_STATE_STROE)
            {
                
            }
            else if(lastState == GameState.GAME_STATE_SOCIAL)
            {
                
            }
            else if(lastState == GameState.GAME_STATE_PVP_MODE)
            {

            }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<MsgInvitePanel>(UIDefine.MsgInvitePrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
			// The hide happens for every next state, before the hall check below.
			PlayerUIManager.UIManager.Instance.GetPanel<MsgInvitePanel>(UIDefine.MsgInvitePrefab).Hide();
            if (nextState == GameState.GAME_STATE_HALL)
            {
                
            }
        }    
    }
}
