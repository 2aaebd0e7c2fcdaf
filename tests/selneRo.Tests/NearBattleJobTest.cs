using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class NearBattleJobTest
    {
        // On a LAN battle each peer announces itself (near 1: peer id, char, name, head), the host is named (near 2)
        // and each peer says it is ready (near 3); once all are, the host's start hands out the teams (1, 2 in the
        // order the peers came) and sends the team list (combat 11) to its combat link; while one is not ready, or
        // with only one player, it sends nothing.
        [Fact]
        public void HostStartsTheBattleOnceEveryPeerIsReady()
        {
            NearFieldServer host = TSingleton<NearFieldServer>.GetInstance();
            CombatDataRemoteManager modes = TSingleton<CombatDataRemoteManager>.GetInstance();
            CombatModel model = modes.comBatModel;
            try
            {
                modes.comBatModel = CombatModel.PVP;
                Peer("peer-a", 10001, "Tester");
                HallPackets.Deliver(25, 2, s => s.WriteInt(10001));
                HallPackets.Deliver(25, 3, s => { s.WriteInt(10001); s.WriteByte(1); });
                Assert.Equal(10001, host.GetProxyCharId());
                Assert.Empty(HallWire.CombatSent(() => host.StartGame()));

                Peer("peer-b", 10002, "Buddy");
                Assert.Equal("peer-b", host.GetNearCharInfo(10002).peerId);
                Assert.Empty(HallWire.CombatSent(() => host.StartGame()));

                HallPackets.Deliver(25, 3, s => { s.WriteInt(10002); s.WriteByte(1); });
                List<BaseStructRev> sent = HallWire.CombatSent(() => host.StartGame());
                Assert.Equal((50, 11), (sent[0].mCommand, sent[0].mSubCommand));
                Assert.Equal((1, 2), (host.GetNearCharInfo(10001).teamId, host.GetNearCharInfo(10002).teamId));
            }
            finally
            {
                host.Dispose();
                modes.comBatModel = model;
            }
        }

        // A LAN fighter's skill check (NearEventFSMController) asks the skill's own state: the idle hero may use 21111
        // until skills are switched off (3008), when the skill state refuses it.
        [Fact]
        public void FighterSkillCheckAsksTheSkillState()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVP))
            {
                int index = b.Hero.GetSkillModelBySkillID(21111).index;
                NearEventFSMController fsm = NearEventFSMControllerPool.AutoCreate(false);
                fsm.Context = b.Hero;
                fsm.AddState(GAMESTATE_NEARACTORFSM.START, CharactorIdleStatePool.AutoCreate(string.Empty));
                fsm.AddState(GAMESTATE_NEARACTORFSM.SKILL_START + index, HeroSkillStatePool.AutoCreate(index));
                try
                {
                    fsm.Enable = true;
                    Assert.True(fsm.CheckCanUseSkill(21111));
                    b.Hero.SetState(3008, false);
                    Assert.False(fsm.CheckCanUseSkill(21111));
                }
                finally
                {
                    fsm.Context = null;
                    fsm.Dispose(true);
                }
            }
        }

        private static void Peer(string peerId, int charId, string name)
        {
            HallPackets.Deliver(25, 1, s => { s.WriteFixedString(peerId, 32); s.WriteInt(charId); s.WriteFixedString(name, 32); s.WriteInt(1); });
        }

    }
}
