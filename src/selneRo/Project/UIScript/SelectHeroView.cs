/*
 * Game state for hero selection (GAME_STATE_SELECT_HERO). Entering starts a background sound,
 * hides the LoadingPanel, resets the first selected skin entry, shows the SelectHeroPanel and
 * hides the third-party tool bar. Leaving hides the panel and, unless heading to the loading
 * state, switches the background sound and shows the tool bar again. While it is current, it
 * drives SelectHeroSystem on every manager tick.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using xGameEngine.Audio;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.Project.UIScript
{
    public class SelectHeroView : GameBaseState
    {
        public SelectHeroView()
            : base()
        { }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_SELECT_HERO; }
        }

        public override void OnPreEnter(GameState lastState)
        {
            base.OnPreEnter(lastState);

            if (lastState == GameState.GAME_STATE_PVP_MODE)
            {
                
            }
            else if(lastState == GameState.GAME_STATE_HALL)
            {
                
            }
        }

        public override void OnEnter(GameState lastState)
        {
            AudioController.GetInstance().PlayBackSound(1004);
            var loadingPanel = PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>("UIPrefab/CommonPrefab/LoadingPanel");
            loadingPanel.Hide();
            // Sets element 0 of selectedheroListskin to 0; the list must already have at least one
            // element.
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().selectedheroListskin[0] = 0;
            PlayerUIManager.UIManager.Instance.GetPanel<SelectHeroPanel>(UIDefine.SelectHeroPrefab).Show();
            ThirdPtfMgr.Instance.HideToolBar();
        }

        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            // Moving on to loading skips the sound change and the tool bar, so both stay as
            // OnEnter left them.
            if (nextState != GameState.GAME_STATE_LOADING)
            {
                AudioController.GetInstance().PlayBackSound(1001);
                ThirdPtfMgr.Instance.ShowToolBar(2, true);
            }
            PlayerUIManager.UIManager.Instance.GetPanel<SelectHeroPanel>(UIDefine.SelectHeroPrefab).Hide();
        }

        public override void Update()
        {
            TSingleton<selneRo.GameLogic.GameHallLogic.SelectHero.SelectHeroSystem>.GetInstance().Update();
        }
    }
}
