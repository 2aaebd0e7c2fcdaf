/*
 * Parses the server reply to a hero item purchase, whose layout depends on whether
 * NearFieldManager is connected.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpBuyHeroPropRev : AutoIReceriver<PvpBuyHeroPropRev>, IReceriver
    {
        private int result;
        private int packID;
        private int packType;
        private int itemModelID;
        private int itemInstanceId;
        private int itemIndex;
        private int stackNo;
        private int moneyType;

        public PvpBuyHeroPropRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Connected mode carries four ints with no result code: pack type, pack ID, item
                // model ID and money type.
                if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
                {
                    packType = mRev.ReadInt();
                    packID = mRev.ReadInt();
                    itemModelID = mRev.ReadInt();
                    moneyType = mRev.ReadInt();
                }
                else
                {
                    // Otherwise a result code comes first. Any nonzero value ends parsing early
                    // and still reports success, leaving the remaining fields unchanged, so later
                    // code must check result before using them.
                    result = mRev.ReadInt();
                    if (result != 0)
                    {
                        return true;
                    }

                    // On success the six item fields follow in this order: pack type, pack ID,
                    // item index, instance ID, model ID and stack count.
                    packType = mRev.ReadInt();
                    packID = mRev.ReadInt();
                    itemIndex = mRev.ReadInt();
                    itemInstanceId = mRev.ReadInt();
                    itemModelID = mRev.ReadInt();
                    stackNo = mRev.ReadInt();
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
            {
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
