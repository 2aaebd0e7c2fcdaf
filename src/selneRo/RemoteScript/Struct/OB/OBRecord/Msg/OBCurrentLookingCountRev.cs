/*
 * Reads the current viewer count as one int and publishes it to UI listeners as the
 * UILogicEvent_NotifyCurrentLookGameCount event.
 */
using System;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBCurrentLookingCountRev : AutoIReceriver<OBCurrentLookingCountRev>, IReceriver
    {
        private int count;

        public OBCurrentLookingCountRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                count = mRev.ReadInt();
            }
            catch (Exception)
            {
                // A read failure returns false without calling ConnectProtocoolHelper.ReadError,
                // and count keeps its earlier value.
                return false;
            }
            return true;
        }

        public void Invoke()
        {
        }

        public bool ShouldInvoke()
        {
            // The event is raised here in ShouldInvoke, so listeners get the count whenever
            // ShouldInvoke is called; Invoke itself does nothing.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyCurrentLookGameCount, count);
            return true;
        }
    }
}
