/*
 * Handles the reply to changing the character's country. On error Invoke shows the message for the
 * code; otherwise it stores the new country id in UserData and raises NotifyChangeCountryIDResult.
 */
namespace selneRo.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class CountryFlagRev : AutoIReceriver<CountryFlagRev>
    {
        private int errorID;
        private int countryID;

        public bool Read(BaseStructRev mRev)
        {
            try
            {

                this.errorID = mRev.ReadInt();
                // The country id is read only when errorID is zero; on an error reply, countryID
                // keeps its previous value.
                if (this.errorID == 0)
                {
                    this.countryID = mRev.ReadInt();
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
                TSingleton<UserData>.GetInstance().charCountry = this.countryID;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyChangeCountryIDResult, null);
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
