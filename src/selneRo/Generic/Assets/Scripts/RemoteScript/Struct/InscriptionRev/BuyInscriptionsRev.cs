/*
 * Parses a server message listing newly bought gems and hands them to the gem item manager. Read
 * fills newInsList and Invoke passes that same list on, so Invoke relies on a Read having run
 * first.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class BuyInscriptionsRev : IReceriver
    {
        int InsCount;

        List<GemInstanceItemInfo> newInsList = new List<GemInstanceItemInfo>();

        public BuyInscriptionsRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            // The list is reused across messages, so it is emptied first. If reading fails
            // partway, it keeps the entries read before the failure.
            newInsList.Clear();
            try
            {
                // A short count comes first, then one entry per gem of two ints: instance ID, then
                // item ID. A count of 0 or less leaves the list empty.
                InsCount = mRev.ReadShort();
                for (int i = 0; i < InsCount; i++)
                {
                    int newInsID = mRev.ReadInt();
                    int newItemID = mRev.ReadInt();
                    GemInstanceItemInfo item = new GemInstanceItemInfo(newInsID, newItemID);
                    newInsList.Add(item);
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
            TSingleton<GemSystem>.GetInstance().itemMgr.OnServerNotifyBuyGem(newInsList);
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
