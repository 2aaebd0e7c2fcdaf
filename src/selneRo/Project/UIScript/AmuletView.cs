/*
 * Game state for the amulet screen: entering shows the AmuletPanel fetched from UIManager, and
 * exiting runs the base exit logic before hiding that same panel.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using PlayerUIManager;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 要加层级变量 一定是大的View 包含小的View
    /// </summary>
    public class AmuletView : GameBaseState
    {
        public override GameState StateType
        {
            get { return GameState.AMULET; }
        }

        public override void OnEnter(GameState lastState)
        {
            UIManager.Instance.GetPanel<AmuletPanel>(UIDefine.AmuletPanelPrefab).Show();
        }
        public override void OnExit(GameState nextState)
        {
            base.OnExit(nextState);
            UIManager.Instance.GetPanel<AmuletPanel>(UIDefine.AmuletPanelPrefab).Hide(); 
        }
    }
}
