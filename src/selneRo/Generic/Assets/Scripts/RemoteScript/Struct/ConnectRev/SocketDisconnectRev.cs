/*
 * Records the type of the socket that disconnected. Invoke then raises LogicEvent_Disconnect with
 * that SocketManagerType as the event argument.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ConnectRev
{
    /// <summary>
    /// Socket断开连接
    /// </summary>
    internal class SocketDisconnectRev : AutoIReceriver<SocketDisconnectRev>, IReceriver
    {
        private SocketManagerType type;

        public bool Read(BaseStructRev mRev)
        {

            // There is no try block here, so an exception while reading mSocket leaves Read
            // instead of returning false.
            this.type = mRev.mSocket.mType;

            return true;
        }

        public void Invoke()
        {
            // 通知各界断开连接
            xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.LogicEvent_Disconnect, this.type);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
