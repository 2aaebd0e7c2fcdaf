/*
 * Game state for the hall (GAME_STATE_HALL). Entering tells MenuPanel that the state was entered
 * and shows the rank and hero star panels. Leaving reverses this and, if WeekFreeHeroManager
 * reports it needs an update, asks it to request the week-free hero data. When arriving from the
 * loading state, it also compares the server clock with the local clock.
 */
using System;
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class HallView : GameBaseState
    {
        public HallView()
            : base()
        {
        }

        public override GameState StateType
        {
            get { return GameState.GAME_STATE_HALL; }
        }

        public override void OnPreEnter(GameState lastState)
        {
            base.OnPreEnter(lastState);
            if (lastState == GameState.GAME_STATE_LOADING)
            {
                // Absolute tick difference, so a server clock either ahead of or behind the local
                // clock counts; for example, 7 minutes either way gives 7 and trips the check.
                long delt = Math.Abs(selneRo.GameLogic.GameStrategy.ServerTime.CurServerTime.Ticks - DateTime.Now.Ticks);
                if (TimeSpan.FromTicks(delt).TotalMinutes > 5)
                {
                    // Only logs, with both times, and does not block the transition.
                    Debug.LogError(string.Format("{0}{1},  {2}", UIHelper.getString(262), selneRo.GameLogic.GameStrategy.ServerTime.CurServerTime.ToString("yyyy HH:mm:ss"), System.DateTime.Now.ToString("yyyy HH:mm:ss")));
                }
            }
        }

        public override void OnEnter(GameState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<MenuPanel>(UIDefine.MenuPrefab).OnEnterState();
            PlayerUIManager.UIManager.Instance.GetPanel<PlayerRankPanel>(UIDefine.PlayerRankPrefab).Show();
            PlayerUIManager.UIManager.Instance.GetPanel<HeroStarPanel>(UIDefine.HeroStarPrefab).Show();
        }

        public override void OnExit(GameState nextState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<MenuPanel>(UIDefine.MenuPrefab).OnExitState();
            PlayerUIManager.UIManager.Instance.GetPanel<PlayerRankPanel>(UIDefine.PlayerRankPrefab).Hide();
            PlayerUIManager.UIManager.Instance.GetPanel<HeroStarPanel>(UIDefine.HeroStarPrefab).Hide();
            if (xGameUtility.TSingleton<selneRo.GameLogic.Others.WeekFree.WeekFreeHeroManager>.GetInstance().NeedUpdateWeekFreeHero)
            {
                xGameUtility.TSingleton<selneRo.GameLogic.Others.WeekFree.WeekFreeHeroManager>.GetInstance().RequestWeekFreeHero();
            }
        }
    }
}
