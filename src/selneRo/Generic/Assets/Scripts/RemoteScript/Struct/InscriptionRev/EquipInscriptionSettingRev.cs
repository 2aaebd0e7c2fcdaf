/*
 * Handles the server's answer to an equip request. Read takes a result code and, only when that
 * code is non-zero, one more int. Invoke then either shows the matching error text or tells the
 * gem equip manager that the equip succeeded.
 */
using System;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class EquipInscriptionSettingRev : IReceriver
    {
        int iResult;

        int iIndex;

        public EquipInscriptionSettingRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                iResult = mRev.ReadInt();
                // The layout depends on the result, the reverse of the other handlers here: after
                // 0 the message ends, and after any other value an int index follows.
                if (iResult != 0)
                {
                    iIndex = mRev.ReadInt();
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
            if (iResult != 0)
            {
                #region 弹出错误提示
                ErrorData errData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(iResult, out errData);

                // When ErrorManager has no ErrorData for the code, nothing is shown and the equip
                // manager is not notified either.
                if (errData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
                #endregion
            }
            else
            {
                TSingleton<GemSystem>.GetInstance().equipMgr.OnServerNotifyEquipResult();
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
