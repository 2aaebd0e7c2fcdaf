/*
 * Reads the result code of a battle award claim and reports it to the UI. A nonzero code first
 * raises the matching error text, if the code is known to ErrorManager. The result event is then
 * raised in every case, so listeners see both successes and failures.
 */
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerReceiver
{
    using System;

    internal class GetBattleAwardRev : IReceriver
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
            // Zero means success and needs no message; any other value is treated as an error
            // code.
            if(result != 0)
            {
                ErrorData errorData;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);
                if (errorData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, errorData.ErrorDesc);
                }
            }
            // This event is raised after any error text and even on failure, carrying the raw
            // result so listeners can branch on it.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(
            selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGetBattleAwardResult, result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
