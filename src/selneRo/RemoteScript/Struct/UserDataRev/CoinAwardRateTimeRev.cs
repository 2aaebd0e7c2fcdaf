/*
 * Receives a coin reward rate activity notice. On a zero result, it reads a type byte and passes
 * it, cast to PromoteActivityInfo.PromoteType, to the promote activity manager.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.PackageSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.UserDataRev
{
    public class CoinAwardRateTimeRev : IReceriver
    {
        private int result;
        private byte type;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // The type byte follows only a zero result. For any other result, type is not read
                // and Invoke does nothing.
                if (result == 0)
                {

                    type = mRev.ReadByte();
                }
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
            if (result == 0)
            {
                TSingleton<PromoteActivityMgr>.GetInstance().OnNotifyCoinRateActivity((PromoteActivityInfo.PromoteType)type);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
