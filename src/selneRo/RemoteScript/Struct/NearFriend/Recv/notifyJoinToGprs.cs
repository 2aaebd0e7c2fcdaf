/*
 * Receives a one-byte result and, in Invoke, raises UILogicEvent_NotifyJoinToGprsResult with that
 * result as an int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.NearFriend.Recv
{
    class NotifyJoinToGprs:AutoIReceriver<NotifyJoinToGprs>
    {
        /// <summary>
        /// Starts at -1, a value no byte can produce, so -1 in the event means nothing has been
        /// read into this instance yet.
        /// </summary>
        private int result = -1;

        /// <summary>
        /// 读取服务器返回的包
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The byte widens into the int field, giving a value from 0 to 255.
                result = mRev.ReadByte();
            }
            catch (System.Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 协议包内数据调用并做相应处理
        /// </summary>
        public void Invoke()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyJoinToGprsResult, result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
