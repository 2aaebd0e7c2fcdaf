/*
 * Singleton store entry point that lazily holds the hero page logic and passes cloud store
 * requests on to NetManager. Each cloud request sends its param array unchanged with a
 * CloudProtocType code, and only the store-info request clears CloudSystem's items first.
 */
using System;
using xGameUtility;
using selneRo.GameLogic.Others.CloudSystem;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.GameHallLogic
{
    public class StoreLogic : TSingleton<StoreLogic>, IDisposable
    {
        #region 特惠英雄
        private StoreHeroPageLogic mStoreHeroPage;

        /// <summary>
        /// Created on the first read and reused afterwards, so all callers share one
        /// StoreHeroPageLogic and its special-hero helper.
        /// </summary>
        public StoreHeroPageLogic storeHeroPage
        {
            get
            {
                if (mStoreHeroPage == null)
                {
                    mStoreHeroPage = new StoreHeroPageLogic();
                }
                return mStoreHeroPage;
            }
        }

        #endregion

        public void Dispose()
        {
        }

        #region 云游戏商店

        /// <summary>
        /// 请求云游戏商品列表
        /// </summary>
        /// <param name="param"></param>
        public void ReqCloudStoreInfo(object[] param)
        {
            // Local cloud items are cleared before the request goes out, so items from an earlier
            // request are gone before any new reply arrives.
            TSingleton<CloudSystem>.GetInstance().ClearAllItem();
            TSingleton<NetManager>.GetInstance().SendToCloudProtcol((int)CloudProtocType.CP_STORE_ALL_INFO, param);
        }

        /// <summary>
        /// 请求购买物品
        /// </summary>
        /// <param name="param"></param>
        public void ReqCloudStoreBuy(object[] param)
        {
            // param is sent as given; its layout is set by the cloud protocol and is not checked
            // here.
            TSingleton<NetManager>.GetInstance().SendToCloudProtcol((int)CloudProtocType.CP_STORE_BUY_ITEM, param);
        }

        /// <summary>
        /// 请求商品详细信息
        /// </summary>
        /// <param name="param"></param>
        public void ReqCloudDetailInfo(object[] param)
        {
            TSingleton<NetManager>.GetInstance().SendToCloudProtcol((int)CloudProtocType.CP_ITEM_DETAIL_INFO, param);
        }

        /// <summary>
        /// 请求当前商品可出的物品—抽取物品清单
        /// </summary>
        /// <param name="param"></param>
        public void ReqCloudItemAwardList(object[] param)
        {
            TSingleton<NetManager>.GetInstance().SendToCloudProtcol((int)CloudProtocType.CP_ITEM_AWARD_LIST, param);
        }

        /// <summary>
        /// 请求已拥有物品列表
        /// </summary>
        /// <param name="param"></param>
        public void ReqCloudBuyList(object[] param)
        {
            TSingleton<NetManager>.GetInstance().SendToCloudProtcol((int)CloudProtocType.CP_ITEM_BUY_LIST, param);
        }		
        #endregion
    }
}
