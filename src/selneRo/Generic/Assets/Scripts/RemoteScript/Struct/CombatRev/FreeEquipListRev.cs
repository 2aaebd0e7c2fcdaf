/*
 * Decodes the server's list of free equipment offered in battle and passes it to
 * BattleFreeEquipSystem. Read fills the fields in wire order: a timer byte, a short count, that
 * many int ids, then the equip id and the cost. Invoke forwards them in a different argument
 * order: timer, equip id, array, cost.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class FreeEquipListRev : AutoIReceriver<FreeEquipListRev>
    {
        private int mEquipId;

        private byte getTimer;

        private int[] freeEquipArray;

        private int mCost;

        public bool Read(BaseStructRev mRev)
        {
            // The array is cleared first, so a read that fails before the count is known leaves
            // null rather than the previous message's array.
            freeEquipArray = null;
            try
            {
                getTimer = mRev.ReadByte();
                int freeEquipCount = mRev.ReadShort();
                // A count of zero yields an empty, non-null array.
                freeEquipArray = new int[freeEquipCount];
                for (int i = 0; i < freeEquipCount; ++i)
                {
                    freeEquipArray[i] = mRev.ReadInt();
                }

                mEquipId = mRev.ReadInt();
                mCost = mRev.ReadInt();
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
            BattleFreeEquipSystem.GetInstance().OnServerNotifyCouldEquips(getTimer, mEquipId, freeEquipArray, mCost);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
