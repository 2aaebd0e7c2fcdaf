/*
 * Game state for GAME_STATE_HERO_MANAGE that shows the HeroManagePanel and picks its inner page
 * from the state the player came from.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;

namespace selneRo.Project.UIScript
{
    public class HeroManageView : GameBaseState
    {
        public HeroManageView()
            : base()
        { }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_HERO_MANAGE; }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<HeroManagePanel>(UIDefine.HeroManagePanelPrb).Show();
            // Arriving from the inscription state opens the Rune page, and arriving from the
            // talent state opens the Talent page; any other previous state leaves the page state
            // as it was.
            if (lastState == GameState.GAME_STATE_INSCRIPTION)
            {
                TSingleton<HeroManagePageStateMgr>.GetInstance().ChangeState(HeroManagePageState.Rune);
            }
            else if (lastState == GameState.GAME_STATE_TALENT)
            {
                TSingleton<HeroManagePageStateMgr>.GetInstance().ChangeState(HeroManagePageState.Talent);
            }
        }

        public override void OnExit(GameState nextState)
        {
            // Reset to Default before hiding, so the next entry starts on the default page unless
            // a branch above selects another.
            TSingleton<HeroManagePageStateMgr>.GetInstance().ChangeState(HeroManagePageState.Default);
            PlayerUIManager.UIManager.Instance.GetPanel<HeroManagePanel>(UIDefine.HeroManagePanelPrb).Hide();
        }
    }
}
