/*
 * Receives the outcome of a store purchase. It passes the item id, the looked-up error data and
 * the bought quantity to the game store strategy. The quantity is on the wire only when the result
 * is zero.
 */
using System;

using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class BuyItemFromStoreRev : AutoIReceriver<BuyItemFromStoreRev>
    {
        private int result;
        private int itemID;
        private int buyCount;//购买数量


        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Reset first, so a failed purchase reports zero bought instead of the count from
                // a previous message.
                buyCount = 0;
                result = mRev.ReadInt();
                itemID = mRev.ReadInt();
                if (result == (int)0)
                {
                    buyCount = mRev.ReadInt();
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
            ErrorData errorData;
            // The lookup runs for every result, including zero, and whatever it sets is passed on
            // with no null check here.
            TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);
            GameStoreStrategy.OnServerNotifyBuyGameStoreItem(itemID, errorData, buyCount);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
