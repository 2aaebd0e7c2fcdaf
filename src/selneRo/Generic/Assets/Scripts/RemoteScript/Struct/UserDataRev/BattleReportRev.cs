/*
 * Handles the server's reply to a battle report. A zero result carries a character id. Any other
 * result is looked up in the error table, and its description is shown as a UI message. A zero
 * result needs no action in Invoke.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class BattleReportRev : IReceriver
    {
        private int result;
        private int charId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // charId is read only for a zero result; for any other result it keeps its earlier
                // value.
                if (result == (int)0)
                {
                    charId = mRev.ReadInt();
                }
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
            if (result != (int)0)
            {
                ErrorData errorData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);
                // Error codes with no table entry leave errorData null, and nothing is shown.
                if (errorData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
            }
            
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
