using xGameUtility;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Where the store opens and where its return button goes, set by the screen that opens it.
    /// </summary>
    public class StorePanelJumpMgr : TSingleton<StorePanelJumpMgr>
    {
        public StoreUIDefine.PageType StoreInitPage = StoreUIDefine.PageType.HeroPage;

        public GameState QuitJumpState = GameState.GameState_Hall;
    }
}
