/*
 * Decodes a sell result from the server: a four-byte result code and, only when that code is zero,
 * three four-byte values for pack type, backpack id and slot index. When a read throws, the error
 * is reported through ConnectProtocoolHelper and Read returns false, while ShouldInvoke returns
 * true for every packet.
 */
using selneRo.Project.Assets.Scripts.DataManager.Combat.Struct;
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Reads a sell result. Invoke does nothing with it.
    /// </summary>
    class PvpSellHeroPropRev : AutoIReceriver<PvpSellHeroPropRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int backpackid;
        int index;
        int result;
        int packType;
        public PvpSellHeroPropRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // A nonzero result ends the packet early with success; the pack type, backpack id
                // and index are then never read and keep their previous values.
                if (result != 0)
                    return true;
                // On a zero result the wire order is pack type, backpack id, then index, which
                // differs from the field declaration order.
                packType = mRev.ReadInt();
                backpackid = mRev.ReadInt();
                index = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                // An exception from any read lands here, and fields read before it keep their new
                // values.
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {

        }

        public bool ShouldInvoke()
        {
            // No filtering is done here, so every decoded packet is accepted.
            return true;
        }
    }
}
