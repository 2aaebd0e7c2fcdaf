/*
 * A game state for the character info screen: entering shows the main panel that UIManager fetches
 * by its prefab, and exiting hides that same panel after closing any chat panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using PlayerUIManager;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    public class CharInfoView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.CHAR_INFO; }
        }

        public override void OnEnter(GameState lastState)
        {
            UIManager.Instance.GetPanel<CharInfoMainPanel>(UIDefine.CharInfoMainPrefab).Show(); 
        }
        public override void OnExit(GameState nextState)
        {
            // Any open chat panel is closed when leaving, before the main panel is hidden.
            var panel = UIManager.Instance.GetPanelWithType<ChatPanel>();   // 关闭聊天
            // The chat panel may not exist, so Hide is called only when the lookup returns one.
            if (panel)
            {
                panel.Hide();
            }

            UIManager.Instance.GetPanel<CharInfoMainPanel>(UIDefine.CharInfoMainPrefab).Hide();
        }

    }
}
