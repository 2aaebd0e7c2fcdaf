/*
 * Game state for GAME_STATE_RANK_CHANLLENGE. Its enter hook is empty and its exit hook only calls
 * the base, so switching to or from it shows or hides no panel here.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;


namespace selneRo.Project.UIScript
{
    public class RankChallengeView : GameBaseState
    {
        public RankChallengeView()
            : base()
        {}

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_RANK_CHANLLENGE; }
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
