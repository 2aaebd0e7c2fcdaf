/*
 * Loads how many times each purchase-limited store item has already been bought. Read decodes an
 * int count and that many pairs of StoreID and BoughtCount. Invoke then passes the list to
 * GameStoreStrategy.InitStoreItemRemainBuyCount.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    using System;
    using System.Collections.Generic;
    using selneRo.Project.Assets.Scripts.GameLogic.Store;
    using selneRo.Project.Assets.Scripts.RemoteScript;

    internal class InitStoreItemBuyCountRev : AutoIReceriver<InitStoreItemBuyCountRev>
    {
        private List<RestrictBuyCountParam> boughtParamList;


        public bool Read(BaseStructRev mRev)
        {
            // A fresh list is made on each Read; a count of zero or less leaves it empty.
            this.boughtParamList = new List<RestrictBuyCountParam>();
            try
            {
                int itemNum = mRev.ReadInt();
                for (int i = 0; i < itemNum; i++)
                {
                    RestrictBuyCountParam param = new RestrictBuyCountParam();
                    param.StoreID = mRev.ReadInt();
                    param.BoughtCount = mRev.ReadInt();

                    boughtParamList.Add(param);
                }

            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }


        public void Invoke()
        {
            GameStoreStrategy.InitStoreItemRemainBuyCount(boughtParamList);
            // The list is released after use, so every Invoke needs a successful Read before it.
            this.boughtParamList = null;
        }

        public bool ShouldInvoke() {
            return true;
        }


    }
}
