/*
 * Records which socket type is being released. On Invoke it asks RemoteManager to dispose the
 * socket of that type, and it raises no UI event itself.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ConnectRev
{
    /// <summary>
    /// Socket释放断开连接
    /// </summary>
    internal class SocketDisposeRev : AutoIReceriver<SocketDisposeRev>, IReceriver
    {
        private SocketManagerType type;

        public bool Read(BaseStructRev mRev)
        {
            type = mRev.mSocket.mType;

            return true;

        }

        public void Invoke()
        {
            Project.Assets.Scripts.RemoteScript.RemoteManager.GetInstance().DisposeSocket(this.type);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
