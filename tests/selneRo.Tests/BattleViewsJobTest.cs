using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    /// <summary>
    /// Issue 17, the battle views: the minimap's alarm pings (BattleMapWarn on the minimap view, 50/114 both ways) and
    /// the combat server's kill notice shown on the notice panel (50/75).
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

        [Fact]
        public void FirstBloodNoticeShowsItsText()
        {
            GameObject view = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/BattleView0613/BattleNoticePanel"));
            try
            {
                EngineLoop.RunFrame(0.02f);
                HallPackets.DeliverCombat(75, s => { s.WriteInt(7); s.WriteInt(2); s.WriteInt(1); s.WriteInt(1); s.WriteByte(0); });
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
    }
}
