/*
 * Handles the reply to changing the language. A non-zero errorID is shown as an error message, and
 * zero raises NotifyChangeLanguageTypeResult with the new language type.
 */
namespace selneRo.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class LanguageTypeRev : AutoIReceriver<LanguageTypeRev>
    {
        private int errorID;
        private byte languageType;

        public bool Read(BaseStructRev mRev)
        {
            try
            {

                this.errorID = mRev.ReadInt();
                if (this.errorID == 0)
                {
                    // The language byte is read only when errorID is zero.
                    this.languageType = mRev.ReadByte();
                }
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
            if (this.errorID != 0)
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(errorID);
            }
            else
            {
                // Widening the byte to int makes the boxed event payload an int, so a handler must
                // unbox it as int rather than as byte.
                int _data = this.languageType;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyChangeLanguageTypeResult, _data);
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
