/*
 * Handles the server's reply to a character creation request. Read takes a single int result code,
 * and Invoke raises NotifyCreatePlayerResult with null when the code is zero, or with the matching
 * ErrorData when it is not.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class CreatChartRev : AutoIReceriver<CreatChartRev>
    {
        private int result;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.result = mRev.ReadInt();
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (this.result != 0)
            {
                ErrorData data;
                // When a non-zero code has no entry in ErrorManager, no event is raised at all, so
                // listeners get no result for that reply.
                if (TSingleton<ErrorManager>.GetInstance().GetData(this.result, out data))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCreatePlayerResult, data);
                }
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCreatePlayerResult, null);
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
