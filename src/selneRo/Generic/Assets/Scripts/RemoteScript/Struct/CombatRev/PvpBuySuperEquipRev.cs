/*
 * Announces a super equipment purchase or acquisition in the PVP battle notice and plays the equip
 * effect on the actor. Read takes the actor ID, item ID and a way byte, and Invoke maps the byte
 * to a notice type before notifying.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using UnityEngine;
using selneRo;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpBuySuperEquipRev : AutoIReceriver<PvpBuySuperEquipRev>, IReceriver
    {
        private int actorId;
        private int itemId;
        private byte getWay;


        public PvpBuySuperEquipRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                actorId                 = mRev.ReadInt();
                itemId                  = mRev.ReadInt();
                getWay                  = mRev.ReadByte();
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
            // A getWay of 0 maps to BuySE and 1 maps to GetSE; any other value falls back to the
            // BuySE default set here.
            BattleNoticePVP.ServerNoticeType type = BattleNoticePVP.ServerNoticeType.BuySE;
            if (getWay == 0)
            {
                type = BattleNoticePVP.ServerNoticeType.BuySE;
            }
            else if (getWay == 1)
            {
                type = BattleNoticePVP.ServerNoticeType.GetSE;
            }

            TSingleton<BattleNoticePVP>.GetInstance().OnServerNotifyBattleNoticeGod(actorId, itemId, -1, 0, 1, (byte)type);

            // The notice is sent even when the actor is not found locally; only the effect
            // playback needs the character.
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actorId);
            if (charactor != null)
            {
                charactor.PlayEquipEffect();
            }

        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
