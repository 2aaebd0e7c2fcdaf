/*
 * Handles the reply to unequipping a hero's prop. Read takes an int result, and Invoke shows the
 * error description for a non-zero code when ErrorManager has an entry for it.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class HeroUnEquipPropRev : AutoIReceriver<HeroUnEquipPropRev>
    {
        private int mResult;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.mResult = mRev.ReadInt();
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
            // A zero result takes no action in this handler, and a non-zero code that is missing
            // from ErrorManager is also passed over silently.
            if (mResult != 0)
            {
                ErrorData data;
                if (TSingleton<ErrorManager>.GetInstance().GetData(mResult, out data))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }


        public bool ShouldInvoke() {
            return true;
        }
    }
}
