/*
 * Game state for GAME_STATE_LOADING; it keeps every base lifecycle hook, so entering or leaving it
 * shows and hides nothing.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class LoadingLevelView : GameBaseState
    {        
        public LoadingLevelView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_LOADING; }
        }
    }
}
