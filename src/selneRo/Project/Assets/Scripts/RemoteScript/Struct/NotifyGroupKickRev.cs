/*
 * Decodes the reply to removing a team member and passes either the kicked member's id or the
 * server's error text to the interface. Success and failure raise different events, so the
 * kick-result listener sees only successful kicks from this reply.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using xGameUtility;

    /// <summary>
    /// Reply to removing a member; the kicked id is present only when the result is 0.
    /// </summary>
    public class NotifyGroupKickRev : AutoIReceriver<NotifyGroupKickRev>
    {
        private int _result;
        private int _kickId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadInt();
                if (_result == 0)
                {
                    _kickId = mRev.ReadInt();
                }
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
            if (_result == 0)
            {
                // Only the id is passed on, since the result is known to be 0 here.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyGroupKickResult, _kickId);
            }
            else
            {
                ErrorData data;
                // An error code with no entry shows nothing, and no kick-result event follows it.
                TSingleton<ErrorManager>.GetInstance().GetData(_result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
