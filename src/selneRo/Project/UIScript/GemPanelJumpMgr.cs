/*
 * Singleton that holds QuitJumpState, a GameState defaulting to Hall; Dispose does nothing.
 */
using System;
using selneRo.Project.Helper;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    public class GemPanelJumpMgr : TSingleton<GemPanelJumpMgr>, IDisposable
    {
        public GameState QuitJumpState = GameState.Hall;

        public void Dispose()
        {
        }
    }
}
