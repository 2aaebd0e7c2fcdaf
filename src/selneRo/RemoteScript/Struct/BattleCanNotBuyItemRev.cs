/*
 * Passes the server's list of battle shop items that cannot be bought to
 * BattleShopCanNotBuyItemMgr. Read builds a fresh list on each call, so items from an earlier
 * message never carry over into a later one.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Store.BattleShop;

namespace selneRo.RemoteScript.Struct
{
    class BattleCanNotBuyItemRev : AutoIReceriver<BattleCanNotBuyItemRev>, IReceriver
    {
        private List<int> mCanNotBuyItemList;

        public BattleCanNotBuyItemRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mCanNotBuyItemList = new List<int>();
                // The count is a single byte, so at most 255 IDs follow. A count of 3 reads three
                // ints, and a count of 0 still forwards an empty list.
                Byte size = mRev.ReadByte();
                for (byte i = 0; i < size; i++)
                {
                    mCanNotBuyItemList.Add(mRev.ReadInt());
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
            TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().OnServerNotifyCanNotBuyItems(mCanNotBuyItemList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
