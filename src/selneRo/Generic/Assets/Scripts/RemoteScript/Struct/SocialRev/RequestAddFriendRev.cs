/*
 * Receives the server's answer to an add-friend request. Read stores one int result, and Invoke
 * passes it unchanged to the UI as the add-friend result event.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev
{
    class RequestAddFriendRev : AutoIReceriver<RequestAddFriendRev>, IReceriver
    {
        private int result;

        public RequestAddFriendRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Invoke relies on Read having run first; if it has not, the event carries the default
            // result 0.
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyAddFriendResult, result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
