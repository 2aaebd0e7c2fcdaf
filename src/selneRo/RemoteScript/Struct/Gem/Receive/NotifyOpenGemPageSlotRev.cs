/*
 * Receives the result of a gem page slot open request as one int. Invoke calls the page manager's
 * OnServerNotifyOpenSlotResult when the result is 0. Otherwise it shows the value through
 * ShowErrorMessage as an error code.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.Gem.Receive
{
    class NotifyOpenGemPageSlotRev : IReceriver
    {
        int result = 0;

        public NotifyOpenGemPageSlotRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The whole body is this single int; nothing else is read.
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
                TSingleton<GemSystem>.GetInstance().pageMgr.OnServerNotifyOpenSlotResult();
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
