/*
 * Receives a nearby player's identity: a fixed-length-32 peer id, char id, fixed-length-32 name
 * and head id. Invoke registers a new NearCharInfo with NearFieldServer only when no record exists
 * for that char id. A repeat message for a known char id leaves the existing record as it was,
 * including its name and head id.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.NearData;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearRev
{
    class NearUserInfoRev : AutoIReceriver<NearUserInfoRev>
    {
        private string mPeerId;
        private int mCharId;
        private string mName;
        private int mHeadId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Fields are read in a fixed order with fixed-length strings, so the sender must
                // write peer id, char id, name and head id in exactly this order.
                mPeerId = mRev.ReadFixedString(32);
                mCharId = mRev.ReadInt();
                mName = mRev.ReadFixedString(32);
                mHeadId = mRev.ReadInt();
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
            // The lookup by char id makes registration idempotent: duplicates never add a second
            // entry.
            NearCharInfo info = TSingleton<NearFieldServer>.GetInstance().GetNearCharInfo(mCharId);
            if (info == null)
            {
                info = new NearCharInfo();
                info.peerId = mPeerId;
                info.charId = mCharId;
                info.charName = mName;
                // New entries start neither ready nor with a configured hero.
                info.hasConfigHero = false;
                info.ready = false;
                info.headId = mHeadId;
                TSingleton<NearFieldServer>.GetInstance().AddNearCharInfo(info);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
