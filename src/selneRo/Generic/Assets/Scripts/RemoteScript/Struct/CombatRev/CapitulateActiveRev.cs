/*
 * Forwards a one-byte cooldown value from the server to CapitulateSystem. Read stores that single
 * byte, so the value can range from 0 to 255. Invoke passes it on and does nothing else.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// 服务器通知马上投降
    /// </summary>
    class CapitulateActiveRev : AutoIReceriver<CapitulateActiveRev>, IReceriver
    {
        //CD时间
        private byte mCDTime;
        public CapitulateActiveRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mCDTime = mRev.ReadByte();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                // On a short or broken message the exception goes to ReadError and false is
                // returned, so mCDTime keeps its previous value.
                return false;
            }

            return true;

        }

        public void Invoke()
        {
            TSingleton<CapitulateSystem>.GetInstance().OnServerNotifyActiveCapitulate(mCDTime);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
