/*
 * Game state for GAME_STATE_MISSION_REWARD. Its enter hook does nothing and its exit hook only
 * calls the base, so switching to or from it changes no panels here.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class MissionRewardView : GameBaseState
    {
        public MissionRewardView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_MISSION_REWARD; }
        }
        public override void OnEnter(GameState lastState)
        {

        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            
        }
    }
}
