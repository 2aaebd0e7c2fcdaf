/*
 * Decodes a PVP kill notice from the server and forwards it to both the PVP battle notice and the
 * general battle notice manager. Read pulls five fields in wire order. Invoke passes the same four
 * values to both singletons, and ShouldInvoke accepts every message.
 */
using System;
using xGameUtility;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PVPBattleNoticeRev : AutoIReceriver<PVPBattleNoticeRev>, IReceriver
    {
        private int _iAttackID;
        private int _iDefID;
        private int _iAttackTeamID;     //攻击者所在阵营
        private int _iDefendTeamID;     //防御者所在阵营
        private byte _byKillType;        //击杀类型
        public PVPBattleNoticeRev()
        {

        }

        /// <summary>
        /// Fields are read in wire order: attacker ID, attacker team, defender ID, defender team,
        /// then the one-byte kill type. This differs from declaration order, and swapping any two
        /// reads would misassign every later value.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _iAttackID                  = mRev.ReadInt();
                _iAttackTeamID              = mRev.ReadInt();
                _iDefID                     = mRev.ReadInt();
                _iDefendTeamID              = mRev.ReadInt();
                _byKillType                 = mRev.ReadByte();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<BattleNoticePVP>.GetInstance().OnServerNotifyBattleNotice(_iAttackID, _iDefID, _iAttackTeamID, _byKillType);
            TSingleton<BattleNoticeManager>.GetInstance().OnServerNotifyBattleNotice(_iAttackID, _iDefID, _iAttackTeamID, _byKillType);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
