/*
 * Handles the reply to choosing a polish attribute: a result code and, on 0, a byte index. Both
 * are forwarded to the polish manager.
 */
using System;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Inscription.Receive
{
    class NotifyChoosePolishGemAttrResultRev : IReceriver
    {
        int result;
        byte srvIndex;
        public NotifyChoosePolishGemAttrResultRev()
        {

        }
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // After a non-zero result this byte is not read, so Invoke passes the index
                    // left by an earlier message, or 0 if there was none.
                    srvIndex = mRev.ReadByte();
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
            TSingleton<InscriptionSystem>.GetInstance().polishMgr.OnServerNotifyChooseAttrResult(result, srvIndex);
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
