/*
 * Handles a message with no body. Read consumes nothing and always succeeds. Invoke raises the
 * kicked-off-by-server UI event and then disposes RemoteManager.
 */
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class ServerOfflineRev : AutoIReceriver<ServerOfflineRev>, IReceriver
    {
        public ServerOfflineRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_TickOffByServer, null);
            RemoteManager.GetInstance().Dispose();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
