/*
 * Records the type of the socket that timed out and raises LogicEvent_TimeOut with that type as
 * the argument, so listeners can tell which connection timed out.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ConnectRev
{
    internal class SocketTimeOutRev : AutoIReceriver<SocketTimeOutRev>, IReceriver
    {
        private SocketManagerType stype;

        public bool Read(BaseStructRev mRev)
        {
            

            stype = mRev.mSocket.mType;

            return true;
        }

        public void Invoke()
        {
            // 通知各界超时
            xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.LogicEvent_TimeOut, stype);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
