/*
 * Removes a box item unit when the server reports it destroyed, looking it up in ItemUnitMgr by
 * instance ID.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.ItemUnit;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpBoxDestroyRecv : AutoIReceriver<PvpBoxDestroyRecv>,IReceriver
    {
        private int mInstanceId;
        private int mPickId;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The pick ID precedes the instance ID on the wire, so it must be read first even
                // though Invoke uses only the instance ID.
                mPickId = mRev.ReadShort();
                mInstanceId = mRev.ReadShort();
                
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
            TSingleton<ItemUnitMgr>.GetInstance().RemoveItemUnit(mInstanceId);
        }
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
