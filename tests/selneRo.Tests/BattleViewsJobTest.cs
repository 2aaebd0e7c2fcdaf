using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using UnityEngine;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    /// <summary>
    /// The battle views: the minimap's alarm pings (BattleMapWarn on the minimap view, 50/114 both ways) and
    /// the combat server's kill notice shown on the notice panel (50/75), the score board's partners.
    /// </summary>
    public class BattleViewsJobTest
    {
        [Fact]
        public void MinimapAlarmSendsThePingAndShowsTheMatesPing()
        {
            GameObject view = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/BattleView0613/MiniMap"));
            try
            {
                EngineLoop.RunFrame(0.02f);
                // the minimap of the battle's player count (MiniMapManager) holds BattleMapWarn
                Transform map = view.transform.Find("MiniMap").gameObject.activeSelf ? view.transform.Find("MiniMap") : view.transform.Find("MiniMap_3v3");
                Transform roles = map.Find("Map/Role");
                // the alarm joystick let go (JoystickListener): the ping is put on the minimap and sent where it stands (50/114)
                TSingleton<SeverMessageDelegate>.GetInstance();
                List<BaseStructRev> sent = HallWire.CombatSent(
                    () => UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.RequestMiniMapAlarm, new MiniMapWarnData(0.5f, 0.5f, 1)));
                BaseStructRev ping = Assert.Single(sent, p => p.mSubCommand == 114);
                Assert.Equal(1, roles.childCount);
                Assert.Equal(roles.GetChild(0).localPosition.x, ping.ReadFloat());

                // a mate's ping comes back with its team and shows beside it
                HallPackets.DeliverCombat(114, s => { s.WriteFloat(20f); s.WriteFloat(-10f); s.WriteByte(1); s.WriteByte(1); });
                Assert.Equal(2, roles.childCount);
                Assert.Equal(new Vector3(20f, -10f, 0f), roles.GetChild(1).localPosition);
            }
            finally
            {
                TSingleton<SeverMessageDelegate>.GetInstance().Dispose();
                TSingleton<SeverMessageDelegate>.Destory();
                Object.DestroyImmediate(view);
            }
        }

        // a wild monster that reports itself for the map as it is put in the scene (AICharactor.OnAddToSecne: shown on the
        // map, owned by the player's team) gets its icon under the map's Map/Role at the map's next refresh
        [Fact]
        public void MinimapListsAReportedMonster()
        {
            TSingleton<GameManager>.GetInstance().InitData();
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            int team = level.PlayerTeamID;
            level.PlayerTeamID = 1;
            // a battle whose minimap shows the wild monsters (the view's prefab has them off); the template is dropped after
            GameObject template = (GameObject)Resources.Load("UIPrefab/BattleView0613/MiniMap");
            foreach (XDataMiniMap_3v3 data in template.GetComponentsInChildren<XDataMiniMap_3v3>(true)) data.IsShowAIObj = true;
            GameObject view = (GameObject)Object.Instantiate(template);
            DynamicCharactor owner = BattleTestSides.Spawn(211, 931, 1, Vector3.zero);
            GameObject body = new GameObject("monster");
            try
            {
                EngineLoop.RunFrame(0.02f);
                Transform map = view.transform.Find("MiniMap").gameObject.activeSelf ? view.transform.Find("MiniMap") : view.transform.Find("MiniMap_3v3");
                Transform roles = map.Find("Map/Role");
                AICharactor monster = new AICharactor(new AICharactorData(990721) { IsOnShowMiniMap = true }, body);
                monster.SetContext(owner);
                Assert.True(monster.OnAddToSecne(null));
                EngineLoop.RunFrame(0.2f);
                Assert.Equal(1, roles.childCount);
                Assert.True(roles.GetChild(0).gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(view);
                Object.DestroyImmediate(body);
                BattleTestSides.Remove(owner);
                Resources.UnloadAsset(template);
                level.PlayerTeamID = team;
            }
        }

        [Fact]
        public void FirstBloodNoticeShowsItsText()
        {
            GameObject view = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/BattleView0613/BattleNoticePanel"));
            try
            {
                EngineLoop.RunFrame(0.02f);
                HallPackets.DeliverCombat(75, s => { s.WriteInt(7); s.WriteInt(2); s.WriteInt(1); s.WriteInt(1); s.WriteByte((byte)BattleNoticePVP.ServerNoticeType.First_Blood); });
                EngineLoop.RunFrame(0.02f);
                Assert.True(view.transform.Find("SituationNotice").gameObject.activeSelf);
                Assert.Equal("First Blood!", view.transform.Find("SituationNotice/Notice_ch").GetComponent<UILabel>().text);
            }
            finally
            {
                TSingleton<BattleNoticeMgr>.GetInstance().ClearNoticeQueue();
                Object.DestroyImmediate(view);
            }
        }

        // a team's 3v3 of two players: the score board (DetailInfoTipPanel3V3) lists the player on his own line and the
        // team's other hero as Partner1; the player's hero, first in the level's partner list, is no partner of his own
        [Fact]
        public void ScoreBoardListsTheMateAsPartnerAndThePlayerOnce()
        {
            TSingleton<GameManager>.GetInstance().InitData();
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            CombatDataRemoteManager combat = TSingleton<CombatDataRemoteManager>.GetInstance();
            int team = level.PlayerTeamID;
            CombatMapMode mode = combat.MapMode;
            DynamicCharactor ownHero = BattleTestSides.Spawn(211, 921, 1, Vector3.zero);
            DynamicCharactor mateHero = BattleTestSides.Spawn(214, 922, 1, Vector3.zero);
            // the team list (50/11) of a team's 3v3, then the combat server's spawns as CharactorHelper.OnServerNotifySpawnRole
            // takes them, the mate's hero first
            combat.MapMode = CombatMapMode.MIRROR;
            int me = TSingleton<UserData>.GetInstance().charId;
            CombatTeamInfo roster = new CombatTeamInfo { teamid = 1 };
            Fighter(roster, me, "Tester", ownHero);
            Fighter(roster, me + 1, "Buddy", mateHero);
            combat.UpdatePvpTeamMsg(new List<CombatTeamInfo> { roster });
            level.AddMyPartnerInstance(mateHero.InstanceID);
            level.AddMyPartnerInstance(ownHero.InstanceID);
            level.SetTeamActiveHeroID(1, ownHero.InstanceID);
            GameObject view = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/BattleView0613/DetailInfoTipPanel3V3"));
            try
            {
                Assert.Equal(TSingleton<UserData>.GetInstance().charName, view.transform.Find("Left/Play/CharName").GetComponent<UILabel>().text);
                Assert.Equal("Buddy", view.transform.Find("Left/Partner1/Name").GetComponent<UILabel>().text);
                Assert.NotEqual("Tester", view.transform.Find("Left/Partner2/Name").GetComponent<UILabel>().text);
            }
            finally
            {
                Object.DestroyImmediate(view);
                level.SetTeamActiveHeroID(1, -1);
                level.ListMyPartnerInstance.Clear();
                combat.UpdatePveTeamMsg(new List<CombatTeamInfo>());
                combat.MapMode = mode;
                level.m_bObserverMode = false;
                level.PlayerTeamID = team;
                BattleTestSides.Remove(ownHero, mateHero);
            }
        }

        // a character's shown model (CharactorObj): a new full model set twice before the next switch is still loaded
        [Fact]
        public void NewFullModelSetTwiceIsStillLoaded()
        {
            GameObject holder = new GameObject("CharObj");
            CharactorObj shown = holder.AddComponent<CharactorObj>();
            try
            {
                shown.SetFullMdl("Hero_211");
                shown.SwitchToModel(true);
                GameObject first = shown.m_CharObj;
                Assert.NotNull(first);
                shown.SetFullMdl("Hero_212");
                shown.SetFullMdl("Hero_212");
                shown.SwitchToModel(true);
                Assert.NotSame(first, shown.m_CharObj);
                Assert.StartsWith("Hero_212", shown.m_CharObj.name);
            }
            finally
            {
                shown.Init();
                Object.DestroyImmediate(holder);
            }
        }

        // a player of the combat's team list with the hero he fights with
        private static void Fighter(CombatTeamInfo roster, int charId, string name, DynamicCharactor hero)
        {
            CombatCharInfo info = new CombatCharInfo();
            info.setCharInfo(charId, name);
            info.setHeroInfo(new CharHeroData(hero.staticData.RoleID, hero.InstanceID));
            info.InstanceId = hero.InstanceID;
            roster.setCharInfo(info);
        }
    }
}
