/*
 * Passes the result of a chip exchange to ChipSystem.ServerNotifyExchangeResult on every reply,
 * whether it succeeded or failed, and also shows an error message when the result is non-zero.
 */
namespace selneRo.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.GameLogic.GameHallLogic.Chip;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class NotifyChipExchangeRev : IReceriver
    {
        private int result;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.result = mRev.ReadInt();
            }
            catch (Exception sock)
            {
                ConnectProtocoolHelper.ReadError(this, sock);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // ChipSystem is told first, so it sees failures as well as successes before the error
            // message appears.
            TSingleton<ChipSystem>.GetInstance().ServerNotifyExchangeResult(this.result);
            if (this.result != 0)
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
