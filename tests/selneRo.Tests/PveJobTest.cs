using System;
using System.Collections.Generic;
using System.Reflection;
using PlayerUIManager;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.Others.SceneMgr;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine;
using Object = UnityEngine.Object;
using xGameData.Charactor;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class PveJobTest
    {
        const int Combat = 77;

        // 19/75: a level against the computer (combat id, map, two teams: the player in team 1, the computer in team 2)
        static void LevelOpens()
        {
            HallPackets.Deliver(19, 75, s =>
            {
                s.WriteInt(Combat); s.WriteInt(1); s.WriteByte(2);
                s.WriteByte(1); s.WriteByte(1);
                s.WriteInt(TSingleton<UserData>.GetInstance().charId); s.WriteShort(1); s.WriteInt(0); s.WriteFixedString("Pveplayer", 32); s.WriteInt(0);
                s.WriteByte(2); s.WriteByte(1);
                s.WriteInt(-1); s.WriteShort(1); s.WriteInt(0); s.WriteFixedString("Computer", 32); s.WriteInt(0);
            });
        }

        // The level start opens the hero select screen; afterwards the screens, the states and the hall level it
        // asks for are put back.
        static void WithLevelOpen(Action test)
        {
            // the UI manager changes the states from its first use on, as the hall scene's start makes it
            Assert.NotNull(UIManager.Instance);
            GameObject sdk = new GameObject("ThirdPtfMgr");
            sdk.AddComponent<ThirdPtfMgr>();
            try
            {
                test();
            }
            finally
            {
                if (TSingleton<LevelLoader>.GetInstance().LoadASOP != null) TSingleton<LevelLoader>.GetInstance().LoadASOP.allowSceneActivation = false;
                TSingleton<LevelLoader>.GetInstance().Dispose();
                Object.DestroyImmediate(sdk);
                ThirdPtfMgr.Instance = null;
                // the level's teams go with it (a team without its hero info would give later roles no bag)
                TSingleton<CombatDataRemoteManager>.GetInstance().UpdatePveTeamMsg(new List<CombatTeamInfo>());
                TSingleton<GameStateManager>.GetInstance().Dispose();
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OnGameStateChanged,
                    new GameStateChangeParam { lastStateType = GameState.GameState_SeleteHero, nextStateType = GameState.GameState_Default });
                FieldInfo panels = typeof(UIManager).GetField("_panelDicts", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (string name in new List<string>(((Dictionary<string, NGUIBasePanel>)panels.GetValue(UIManager.Instance)).Keys))
                {
                    UIManager.Instance.RemovePanel(name);
                }
            }
        }

        // The hall's "Versus the computer" mode is a PVE battle; the server's level start (19/75) sets the combat,
        // puts the player in team 1 and the computer in team 2, and opens the hero select.
        [Fact]
        public void LevelStartOpensTheHeroSelectWithTheComputerAsEnemy()
        {
            CombatDataRemoteManager combat = TSingleton<CombatDataRemoteManager>.GetInstance();
            combat.MapMode = CombatMapMode.CMM_PVE;
            Assert.Equal(CombatModel.PVE, combat.comBatModel);
            Assert.Equal(RemoteCombatMode.PVEMATCH, combat.RemoteMode);

            WithLevelOpen(() =>
            {
                List<object> states = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.GameState_ChangeState, LevelOpens);

                Assert.Contains((object)GameState.GameState_SeleteHero, states);
                Assert.Equal(Combat, combat.combatId);
                Assert.Equal(1, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID);
                CombatTeamInfo computer;
                Assert.True(combat.GetTeamInfo(2, out computer));
                Assert.Equal(-1, computer.teamCharList[0].charId);
                Assert.True(UIManager.Instance.GetPanelWithType<SelectHeroPanel>().IsActive);
            });
        }

        // The combat socket dropping while the hero select is open reports the error (whose OK leaves for the hall
        // and reconnects), so the player is not left on the screen.
        [Fact]
        public void CombatDropOnTheHeroSelectReportsTheError()
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_PVE;
            WithLevelOpen(() =>
            {
                LevelOpens();
                List<object> reports = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.EUILogic_ErrorReport, () =>
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.LogicEvent_Disconnect, SocketManagerType.COMBAT_SOCKET));

                Assert.Single(reports);
            });
        }

        // The level's clock: when it runs out the team with the higher score wins and the client reports the level
        // (19/23: combat id, 1 won / 2 lost); an even score has no winner and is reported lost.
        [Fact]
        public void TimeOutGivesTheLevelToTheHigherScore()
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_PVE;
            WithLevelOpen(LevelOpens);
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            TeamStatics player, computer;
            level.GetTeamStatics(1, out player);
            level.GetTeamStatics(2, out computer);

            Assert.Equal(1, TimeOut(player, 300, computer, 100));
            Assert.Equal(1, level.WinTeam.Value);
            Assert.Equal(2, TimeOut(player, 100, computer, 100));
            Assert.Equal(0, level.WinTeam.Value);
            Assert.Equal(2, TimeOut(player, 0, computer, 300));
            Assert.Equal(2, level.WinTeam.Value);

            player.m_Srore.Value = 0;
            computer.m_Srore.Value = 0;
            level.WinTeam.Value = 0;
            level.m_BattleTime.ValueInt = 300;
        }

        // The loading screen of a level against the computer waits for no other player: once the level marks itself
        // loaded (the level tree's SetBattleInitRateAction 100), all count as loaded and the screen closes a second later.
        [Fact]
        public void LevelLoadedClosesTheLoadingScreen()
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_PVE;
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            WithLevelOpen(() =>
            {
                LevelOpens();
                // the hall level the hero select asks for stays unloaded (it would take the loading screen with it)
                if (TSingleton<LevelLoader>.GetInstance().LoadASOP != null) TSingleton<LevelLoader>.GetInstance().LoadASOP.allowSceneActivation = false;
                GameObject loading = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/LoadingScene/BattleLoading", typeof(GameObject)));
                try
                {
                    EngineLoop.RunFrame(0.02f);
                    Assert.False(level.m_AllLoaded.Value);

                    level.m_BattleInitRate.Value = 100;
                    Assert.True(level.m_AllLoaded.Value);
                    for (int i = 0; i < 6; i++) EngineLoop.RunFrame(0.25f);
                    Assert.True(loading == null);
                }
                finally
                {
                    if (loading != null) Object.DestroyImmediate(loading);
                    level.m_AllLoaded.Value = false;
                    level.m_BattleInitRate.Value = 0;
                }
            });
        }

        // The enemy base falls to the hero's skill (the client computes the hit: CombatStrategy): the level is the
        // player's, and the client reports it won (19/23 flag 1).
        [Fact]
        public void EnemyBaseFallingWinsTheLevel()
        {
            TSingleton<GameManager>.GetInstance().InitData();
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_PVE;
            WithLevelOpen(LevelOpens);
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            DynamicCharactor hero = BattleTestSides.Spawn(211, 921, 1, Vector3.zero);
            DynamicCharactor home = BattleTestSides.Spawn(11000, 922, 2, Vector3.zero);
            GameObject go = new GameObject("GameController");
            go.AddComponent<GameStrategyPVE>();
            try
            {
                level.m_BattleStarted.Value = true;
                home.DynamicData.ModifyCurrentValue(2101, v => 50);
                DamageInfo hit = TEventArgs<DamageInfo>.AutoCreate();
                hit.iAttackID = 921; hit.iAttackTeamID = 1; hit.eAttackerType = (int)CharactorDataDefine.EACTORROLETYPE.ACTORROLE_HERO;
                hit.iDefencerID = 922; hit.iDefencerTeamID = 2; hit.eDefencerType = (int)home.staticData.RoleType;
                hit.eSourceType = EDamageSourceType.EDST_SKILL; hit.iSourceID = 211111; hit.iSourceSkillID = 21111;

                List<BaseStructRev> sent = HallWire.Sent(() => TSingleton<CombatStrategy>.GetInstance().RequestDamage(hit));

                int hp;
                home.DynamicData.GetValue(2101, out hp);
                Assert.Equal(0, hp);
                Assert.Equal(1, level.WinTeam.Value);
                BaseStructRev end = sent.Find(p => p.mCommand == 19 && p.mSubCommand == 23);
                Assert.NotNull(end);
                Assert.Equal(Combat, end.ReadInt());
                Assert.Equal(1, end.ReadInt());
            }
            finally
            {
                Object.DestroyImmediate(go);
                BattleTestSides.Remove(hero, home);
                level.m_BattleStarted.Value = false;
                level.WinTeam.Value = 0;
            }
        }

        // The attack button's target (HeroTargetController, TT_AUTO): the nearest enemy within the hero's target range
        // (8), even beyond its attack range (2); an ally is never taken, and with no enemy in range none is.
        [Fact]
        public void AttackButtonTakesTheNearestEnemyWithinTargetRange()
        {
            TSingleton<GameManager>.GetInstance().InitData();
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_PVE;
            SceneMgr scene = TSingleton<SceneMgr>.GetInstance();
            scene.CreateData(1f, new Vector2(-32, -12), new Vector2(64, 24));
            DynamicCharactor hero = BattleTestSides.Spawn(211, 931, 1, Vector3.zero);
            DynamicCharactor ally = BattleTestSides.Spawn(214, 932, 1, Vector3.zero);
            DynamicCharactor far = BattleTestSides.Spawn(212, 933, 2, Vector3.zero);
            DynamicCharactor near = BattleTestSides.Spawn(213, 934, 2, Vector3.zero);
            DynamicCharactor[] all = { hero, ally, far, near };
            ally.transform.position = new Vector3(1, 0, 0);
            far.transform.position = new Vector3(6, 0, 0);
            near.transform.position = new Vector3(4, 0, 1);
            try
            {
                foreach (DynamicCharactor a in all) a.CaculatePriority(0f, 0f);
                CharactorTargetArg auto = new CharactorTargetArg { targetType = TargetType.TT_AUTO };

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, hero, auto);
                Assert.Same(near, hero.CurrentEnemy);

                hero.ChangeCurrentEnemy(null, false, false);
                near.transform.position = new Vector3(20, 0, 0);
                far.transform.position = new Vector3(20, 0, 2);
                foreach (DynamicCharactor a in all) a.CaculatePriority(0f, 0f);
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, hero, auto);
                Assert.Null(hero.CurrentEnemy);
            }
            finally
            {
                BattleTestSides.Remove(all);
                scene.Release();
            }
        }

        // A computer hero's behaviour script (ReactAiXiBehaviour) on the hero's object takes its hero from the object's
        // name: with a living enemy hero 10 away and none of that hero's team near it, it goes on fighting that hero.
        [Fact]
        public void HeroBehaviourFindsItsHeroByTheObjectName()
        {
            TSingleton<GameManager>.GetInstance().InitData();
            DynamicCharactor hero = BattleTestSides.Spawn(211, 941, 2, Vector3.zero);
            DynamicCharactor enemy = BattleTestSides.Spawn(212, 942, 1, new Vector3(10, 0, 0));
            try
            {
                ReactAiXiBehaviour ai = hero.gameObject.AddComponent<ReactAiXiBehaviour>();
                hero.ChangeCurrentEnemy(enemy);
                Assert.True(ai.ShouldAttackHero());
            }
            finally
            {
                BattleTestSides.Remove(hero, enemy);
            }
        }

        // the win flag the client reports when the level's clock runs out with these scores
        static int TimeOut(TeamStatics player, int playerScore, TeamStatics computer, int computerScore)
        {
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            player.m_Srore.Value = playerScore;
            computer.m_Srore.Value = computerScore;
            level.m_BattleTime.ValueInt = 10;
            GameObject go = new GameObject("GameController");
            go.AddComponent<GameStrategyPVE>();
            try
            {
                List<BaseStructRev> sent = HallWire.Sent(() => level.m_BattleTime.ValueInt = -1);
                BaseStructRev end = sent.Find(p => p.mCommand == 19 && p.mSubCommand == 23);
                Assert.NotNull(end);
                Assert.Equal(Combat, end.ReadInt());
                return end.ReadInt();
            }
            finally
            {
                Object.DestroyImmediate(go);
                level.m_BattleStarted.Value = false;
            }
        }
    }
}
