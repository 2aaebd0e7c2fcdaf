/*
 * Parses the player's full gem list and hands it to two owners. The GemSystem item manager gets
 * the GemInstanceItemInfo list. InscriptionSystem gets a list of InscriptionItem built from the
 * same instance and item IDs.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class ReqUserInscriptionRev : IReceriver
    {
        int iInsCount;

        List<GemInstanceItemInfo> mPlayerInsList = new List<GemInstanceItemInfo>();

        public ReqUserInscriptionRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            // The list is reused between messages, so it is cleared first; a read that fails
            // midway leaves the entries parsed before the failure.
            mPlayerInsList.Clear();
            try
            {
                iInsCount = mRev.ReadShort();
                for (int i = 0; i < iInsCount; i++)
                {
                    int InsID = mRev.ReadInt();
                    int itemID = mRev.ReadInt();
                    // Each entry has three fields. The trailing short must still be read so that
                    // the next entry starts at the right place, but its value is discarded.
                    int bagIndex = mRev.ReadShort();            //这个服务器不使用
                    GemInstanceItemInfo item = new GemInstanceItemInfo(InsID, itemID);
                    mPlayerInsList.Add(item);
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
            TSingleton<GemSystem>.GetInstance().itemMgr.OnServerNotifyOwnGem(mPlayerInsList);
            // ConvertAll returns a separate list, so InscriptionSystem does not receive
            // mPlayerInsList itself.
            TSingleton<InscriptionSystem>.GetInstance().OnServerNotifyGetUserInscriptionList(mPlayerInsList.ConvertAll(g => new InscriptionItem(g.instanceID, g.itemID)));
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
