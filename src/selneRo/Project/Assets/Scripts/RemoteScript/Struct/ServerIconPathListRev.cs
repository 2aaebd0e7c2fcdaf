/*
 * Receives one icon base path and registers it with RemoteServerIconPathMgr under the fixed key 1.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript.DataMgr;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    internal class ServerIconPathListRev : AutoIReceriver<ServerIconPathListRev>, IReceriver 
    {
        private string iocnPath;

        public ServerIconPathListRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                iocnPath = "http://" + mRev.ReadBString();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            xGameUtility.TSingleton<RemoteServerIconPathMgr>.GetInstance().AddIconPath(1, iocnPath);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
