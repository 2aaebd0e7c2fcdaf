/*
 * Handles the reply to a gem fusion request. Read takes a result code and, when it is 0, the new
 * gem's instance and item IDs. Invoke then updates InscriptionSystem and raises the fusion event
 * with the new item ID. On failure it shows the error text and raises the same event with -1.
 */
using System;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    #region 融合宝石成功
    class FusionInscriptionRev : IReceriver
    {

        int result;

        int newInstanceID;
        int newItemID;

        public FusionInscriptionRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // The two IDs are present only on success. After a failure they keep whatever an
                // earlier message left, but Invoke does not use them on that path.
                if (result == 0)
                {
                    newInstanceID = mRev.ReadInt();
                    newItemID = mRev.ReadInt();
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
            if (result == 0)
            {
                TSingleton<InscriptionSystem>.GetInstance().OnServerNotifyFusionInscription(newInstanceID, newItemID);
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyFusionInscriptionSuccess, newItemID);
            }
            else
            {
                ErrorData errData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errData);
                if (errData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }

                // This is raised even when no error text was found, so the fusion listener gets a
                // reply for every result. The -1 takes the place of an item ID.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyFusionInscriptionSuccess, -1);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    #endregion
}
