/*
 * Receives a randomly generated account name from the server and hands it to the UI through the
 * NotifyGetRandAccount event.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class GetRandAccountRev : AutoIReceriver<GetRandAccountRev>
    {
        private string account;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The account is read as a fixed-width field of 0x20 rather than as a
                // length-prefixed string. If the read fails, Read returns false and the field
                // keeps its previous value.
                this.account = mRev.ReadFixedString(0x20);
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGetRandAccount, this.account);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
