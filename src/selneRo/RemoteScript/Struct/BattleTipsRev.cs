using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct
{
    class BattleTipsRev : AutoIReceriver<BattleTipsRev>, IReceriver
    {
        private int heroInstanceId;
        private byte type;

        public BattleTipsRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The hero id is read to keep the stream aligned; only the tip type is used.
                heroInstanceId = mRev.ReadShort();
                type = mRev.ReadByte();
            }
            catch (System.Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBattleTips, type);
       }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
