/*
 * Forwards a teach-step reply to the UI. Read takes a result int and a short step, and Invoke
 * wraps both in a TeachStepParam for the notify-teach-step event. The result is not checked here,
 * so success handling is left to the listeners.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class TeachStepRev : IReceriver
    {
        private int result;
        private int step;

        public TeachStepRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // The step arrives as a short and is widened into the int field.
                step = mRev.ReadShort();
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
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTeachStep, new TeachStepParam { result = result, teachStep = step });
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
