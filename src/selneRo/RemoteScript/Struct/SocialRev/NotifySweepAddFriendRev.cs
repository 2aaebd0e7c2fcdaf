/*
 * Receives the result of a sweep add-friend request as one int. For a nonzero result, Invoke looks
 * the code up in the error table and shows its description as a message. For 0, it raises the
 * sweep result event instead.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace  selneRo.RemoteScript.Struct.SocialRev
{
    class NotifySweepAddFriendRev : AutoIReceriver<NotifySweepAddFriendRev>, IReceriver
    {
        private int _result;

        public NotifySweepAddFriendRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            _result = mRev.ReadInt();
            return true;
        }

        public void Invoke()
        {
            if (_result != 0)
            {
                ErrorData errorData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(_result, out errorData);
                // A nonzero code with no entry in the error table raises no event at all.
                if (errorData != null)
                {
                    UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
                
            }
            else
            {
                // On success, the event always carries 0.
                UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifySweepAddFriendResult, _result);
            }
            


        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
