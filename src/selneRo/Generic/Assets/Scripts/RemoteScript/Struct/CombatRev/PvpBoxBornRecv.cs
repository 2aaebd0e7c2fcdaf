/*
 * Spawns a box item unit when the server announces it. Read takes a 16-bit instance ID, the box ID
 * and two XZ point pairs. Invoke builds ground-level points, creates the unit through
 * ItemUnitCreator and registers it with ItemUnitMgr.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.ItemUnit;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpBoxBornRecv : AutoIReceriver<PvpBoxBornRecv>,IReceriver
    {
        private int mBoxId;
        private int mInstanceId;
        private float mftargetX;
        private float mftargetZ;
        private float mfbornX;
        private float mfbornZ;

        public bool Read(BaseStructRev mRev)
        {
            try
            {

                mInstanceId = mRev.ReadShort();
                mBoxId = mRev.ReadInt();
                mftargetX = mRev.ReadFloat();
                mftargetZ = mRev.ReadFloat();
                mfbornX = mRev.ReadFloat();
                mfbornZ = mRev.ReadFloat();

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
            // Both points get a Y of zero. The target pair becomes the start point and the born
            // pair becomes the born point passed to the creator.
            Vector3 mstartPoint = new Vector3(mftargetX, 0, mftargetZ);
            Vector3 mbornPoint = new Vector3(mfbornX, 0, mfbornZ);
            ItemUnit item = ItemUnitCreator.CreateItemUnit(mBoxId, 0, mstartPoint, mbornPoint, mInstanceId);
            // Creation may yield null, in which case nothing is registered.
            if (item != null)
            {
                TSingleton<ItemUnitMgr>.GetInstance().AddItemUnit(item);
            }

        }
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
