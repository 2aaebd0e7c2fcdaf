using System.Reflection;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class MatchLevelJobTest
    {
        // The mode panel's 1v1, 2v2 and God 3v3 (each on team mode CTM_3V3): the match type the server answers with
        // sets the map mode, and the loading state of the battle loads the 3v3 map (after its loading scene); God 3v3
        // is the battle screen's god map mode (the death free equipment, the god end screen).
        [Fact]
        public void OneTwoAndGodMatchesLoadTheThreeVersusThreeMap()
        {
            CombatDataRemoteManager combat = TSingleton<CombatDataRemoteManager>.GetInstance();
            LevelLoader loader = TSingleton<LevelLoader>.GetInstance();
            FieldInfo target = typeof(LevelLoader).GetField("m_strLoadTargetLevel", BindingFlags.Instance | BindingFlags.NonPublic);
            CombatMapMode map = combat.MapMode;
            CombatPlayerNumberMode players = combat.PlayerNumberMode;
            CombatTeamMode team = combat.TeamMode;
            TSingleton<GameStateMgr>.GetInstance();
            try
            {
                foreach (RemoteCombatMode mode in new[] { RemoteCombatMode.PVPMATCH, RemoteCombatMode.PVPLEAGUE, RemoteCombatMode.PVP_GOD_3V3 })
                {
                    combat.SetRemoteMode(mode);
                    target.SetValue(loader, string.Empty);
                    LoadingLevelConfig.to_view = GameState.GameState_Battle;
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OnGameStateChanged,
                        new GameStateChangeParam { lastStateType = GameState.GameState_Default, nextStateType = GameState.GameState_LoadingLevel });
                    Assert.Equal("3v3new_caodi", target.GetValue(loader));
                    if (loader.LoadASOP != null) loader.LoadASOP.allowSceneActivation = false;
                }
                Assert.Equal(CombatMapMode.MapMode_Gods, combat.MapMode);
            }
            finally
            {
                target.SetValue(loader, string.Empty);
                loader.Dispose();
                combat.MapMode = map;
                combat.PlayerNumberMode = players;
                combat.TeamMode = team;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OnGameStateChanged,
                    new GameStateChangeParam { lastStateType = GameState.GameState_LoadingLevel, nextStateType = GameState.GameState_Default });
            }
        }
    }
}
