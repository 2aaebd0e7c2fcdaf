/*
 * Decodes a one-byte result for a free-equipment request and passes it to
 * BattleFreeEquipSystem.OnServerNotifyGetEquip. This class implements IReceriver directly rather
 * than through AutoIReceriver.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class GetFreeEquipRev : IReceriver
    {

        /// <summary>
        /// The byte is forwarded unchanged, and OnServerNotifyGetEquip alone interprets it.
        /// </summary>
        private byte mResult;


        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mResult = mRev.ReadByte();
            }
            catch (Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            BattleFreeEquipSystem.GetInstance().OnServerNotifyGetEquip(mResult);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
