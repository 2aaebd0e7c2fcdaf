/*
 * Handles the reply to repairing gems. On result 0, Read collects the instance IDs the server
 * reports as repaired. Invoke forwards the result and that list to InscriptionSystem for every
 * result, and on a non-zero result also shows the error text.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class RepairInscriptionsRev : IReceriver
    {
        int result;
        int successCount;
        List<int> successList;

        public RepairInscriptionsRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            // A new list is made for each Read. On a failure result the list passed on is
            // therefore empty, never null and never a previous reply's.
            successList = new List<int>();
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // A short count followed by one int per repaired instance. For example, a
                    // count of 2 followed by two ints gives a two-item list.
                    successCount = mRev.ReadShort();
                    for (int i = 0; i < successCount; i++)
                    {
                        int instanceID = mRev.ReadInt();
                        successList.Add(instanceID);
                    }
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
            // This runs before the error message for every result, so InscriptionSystem also sees
            // failures.
            TSingleton<InscriptionSystem>.GetInstance().OnServerNotifyRepairInscriptions(result, successList);

            if (result != 0)
            {
                ErrorData errData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errData);

                if (errData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
