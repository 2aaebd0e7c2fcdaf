/*
 * Reads the reply to a king skin claim, made of a result code, a hero id and an activity state
 * byte, and Invoke hands all three to the kings manager.
 */
using System;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class GetKingSkinRev : IReceriver
    {
        private int result;
        private int heroId;
        private KingsActivityInfo.State state;
        
        public bool Read(BaseStructRev mRev)
        {

            try
            {
                // All three fields are read whatever the result, so the stream must always contain
                // them; the state byte is cast to KingsActivityInfo.State without a range check.
                result = mRev.ReadInt();
                heroId = mRev.ReadInt();
                state = (KingsActivityInfo.State) mRev.ReadByte();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PackageSystem>.GetInstance().kingsMgr.OnServerNotifyGetKingSkinResult(result, heroId,state);  
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
