using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Shown to a new player at the end of the login flow: play the tutorial now or skip it. The
    /// login flow waits while the panel is shown.
    /// </summary>
    public class PlayerChoicePanel : NGUIBasePanel
    {
        protected override void Initialize()
        {
            base.Initialize();

            UIEventListener.Get(_cachedTransform.Find("Animation/Button_Teach").gameObject).onClick = _OnClickTeach;
            UIEventListener.Get(_cachedTransform.Find("Animation/Button_Skip").gameObject).onClick = _OnClickSkip;
        }

        /// <summary>
        /// Opens the tutorial choice screen the way the mode panel's tutorial button does.
        /// </summary>
        private void _OnClickTeach(GameObject go)
        {
            Hide();

            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.None;
            LoadingLevelConfig.to_view = GameState.TeachMainChoose;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.LoadAssets);
        }

        /// <summary>
        /// Tells the server the first-login guide is over and goes on to the hall.
        /// </summary>
        private void _OnClickSkip(GameObject go)
        {
            Hide();

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.LoginFrist_SendServer, null);
        }
    }
}
