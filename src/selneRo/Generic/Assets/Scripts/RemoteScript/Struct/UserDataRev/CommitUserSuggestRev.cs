/*
 * Handles the result of submitting a user suggestion. A non-zero code is looked up in ErrorManager
 * and its description is shown; nothing is shown if the lookup fails. Zero shows a UI string,
 * raises the commit-success event and then asks UserSuggestSystem to request the question history.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.GameLogic.Others.UserSuggestSystem;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class CommitUserSuggestRev : IReceriver
    {
        private int mErrorCode;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.mErrorCode = mRev.ReadInt();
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
            if (this.mErrorCode != 0)
            {
                ErrorData data;
                if (TSingleton<ErrorManager>.GetInstance().GetData(this.mErrorCode, out data))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
            else
            {
                // These three steps run in this order: first the confirmation message, then the
                // success event for listeners, then the history request.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, UIStringHelper.GetUIStringInfo(0x21e));
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifySuggestCommitSuccess, null);
                TSingleton<UserSuggestSystem>.GetInstance().RequestQuestionHistory();
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
