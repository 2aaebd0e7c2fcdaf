/*
 * Receives the server's answer to a gem decompose request as a single int result. Invoke treats 0
 * as success and calls the decompose manager's OnServerNotifyDecomposeResult. Any other value is
 * passed to ShowErrorMessage as an error code.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.Gem.Receive
{
    class NotifyDecomposeGemRev : IReceriver
    {
        int result = 0;

        public NotifyDecomposeGemRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // This int is the entire message body; nothing else is read after it.
                result = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);

                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (0 == result)
            {
                TSingleton<GemSystem>.GetInstance().decomposeMgr.OnServerNotifyDecomposeResult();
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
