/*
 * Builds the gem fusion request: a short count followed by that many instance IDs, taken from the
 * list given to Init.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    class ReqFusionInscriptionSend : ISender
    {
        short iCount;
        List<int> FusionList;

        public ReqFusionInscriptionSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(iCount);
                // Only the first iCount entries are written. For example, a count of 2 with a list
                // of 5 sends two ints. If the count exceeds the list, the indexer throws and Write
                // returns false.
                for (int i = 0; i < iCount; i++)
                {
                    send.WriteInt(FusionList[i]);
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
            // The arguments are unboxed with exact types: datas[0] must be a boxed short and
            // datas[1] a List<int>. A boxed int throws InvalidCastException, which is not caught
            // here.
            iCount = (short)datas[0];
            FusionList = (List<int>)datas[1];

            return true;
        }
    }
}
