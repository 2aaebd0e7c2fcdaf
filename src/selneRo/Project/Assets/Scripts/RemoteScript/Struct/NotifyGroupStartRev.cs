/*
 * Handles the reply to starting a group. On result zero a wait time follows and is stored in
 * GroupInviteDataMgr.WaitTime. Any other code is treated as an error and shown as text in Invoke.
 * Invoke clears the group invite data in both cases before raising the start-result event.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.DataManager.Friend;
    using xGameUtility;

    public class NotifyGroupStartRev : AutoIReceriver<NotifyGroupStartRev>
    {
        private int _result;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadInt();
                // The wait time is on the wire only when the start succeeded.
                if (_result == 0)
                {
                    int time = mRev.ReadInt();
                    TSingleton<GroupInviteDataMgr>.GetInstance().WaitTime = time;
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
            // A nonzero result is looked up as an error code, and a message appears only if
            // ErrorManager knows the code.
            if (_result != 0)
            {
                ErrorData data;
                TSingleton<ErrorManager>.GetInstance().GetData(_result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
            // The invite data is cleared on success and on failure alike, before listeners get the
            // result.
            TSingleton<GroupInviteDataMgr>.GetInstance().ClearData();
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyGroupStartResult, _result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
