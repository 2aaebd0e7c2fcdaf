/*
 * Reads a one-byte ready result and, only when it is 1, the id of the character who clicked ready.
 * That id is stored in GroupInviteDataMgr.CurClickReadyCharId, and Invoke passes the result to the
 * UI.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using selneRo.Project.Assets.Scripts.DataManager.Friend;
    using xGameUtility;

    public class NotifyGroupReadyRev : AutoIReceriver<NotifyGroupReadyRev>
    {
        private int _result;
        private int _friendId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadByte();
                // With any value other than 1, no id follows and CurClickReadyCharId keeps its old
                // value.
                if (_result == 1)
                {
                    _friendId = mRev.ReadInt();
                    TSingleton<GroupInviteDataMgr>.GetInstance().CurClickReadyCharId = _friendId;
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
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyGroupReadyResult, _result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
