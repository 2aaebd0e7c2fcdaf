/*
 * Builds the gem repair request: a short count followed by that many instance IDs from the list
 * passed to Init.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    class ReqRepairInscriptionsSend : ISender
    {
        short repairCount;
        List<int> repairList;

        public ReqRepairInscriptionsSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(repairCount);
                // The count is sent as given, not taken from the list. A count larger than the
                // list throws inside the try and Write returns false; a smaller one sends only the
                // first entries.
                for (int i = 0; i < repairCount; i++)
                {
                    send.WriteInt(repairList[i]);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(params object[] datas)
        {
            return true;
        }

        public bool Init(params object[] datas)
        {
            if (datas == null || datas.Length < 2)
            {
                return false;
            }
            // datas[0] must be a boxed short and datas[1] a List<int>. A mismatched type throws
            // here, outside any try.
            repairCount = (short)datas[0];
            repairList = (List<int>)datas[1];

            return true;
        }
    }
}
