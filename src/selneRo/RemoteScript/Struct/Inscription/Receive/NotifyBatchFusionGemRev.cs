/*
 * Handles the reply to a batch fusion. On result 0 the message holds two lists: the gems created,
 * as instance and item ID pairs, and the instance IDs consumed. Invoke hands the result and both
 * lists to the InscriptionSystem fusion manager, whatever the result.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Inscription.Receive
{
    class NotifyBatchFusionGemRev : IReceriver
    {
        int result;

        List<GemIDParam> newGemList = new List<GemIDParam>();
        List<int> costGemList = new List<int>();

        public NotifyBatchFusionGemRev()
        {

        }
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Both lists are cleared before the result is read. A non-zero result therefore
                // passes two empty lists rather than a previous reply's data.
                newGemList.Clear();
                costGemList.Clear();
                result = mRev.ReadInt();
                if (result == 0)
                {
                    int newGemCount = mRev.ReadShort();
                    for (int i = 0; i < newGemCount; ++i)
                    {
                        // Each created gem is filled in field by field, instance ID first,
                        // matching the wire order.
                        GemIDParam gemParam = default(GemIDParam);
                        gemParam.instanceID = mRev.ReadInt();
                        gemParam.itemID = mRev.ReadInt();
                        newGemList.Add(gemParam);
                    }
                    // The consumed list follows the created list directly, and each list has its
                    // own short count.
                    int costGemCount = mRev.ReadShort();
                    for (int i = 0; i < costGemCount; ++i)
                    {
                        int costId = mRev.ReadInt();
                        costGemList.Add(costId);
                    }
                }
            }
            catch (Exception error)
            {
                ConnectProtocoolHelper.ReadError(this, error);

                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<InscriptionSystem>.GetInstance().fusionMgr.OnServerNotifyBatchFusionResult(result, newGemList, costGemList);
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
