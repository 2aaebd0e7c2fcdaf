/*
 * Sends a store purchase request as three ints: shop item id, quantity and the price type chosen
 * by the caller. Init copies the three values from the argument array in that order, and Write
 * emits them in the same order.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class BuyItemFromStoreSend : AutoISender<BuyItemFromStoreSend>,ISender
    {
        int itemShopId = 0;
        /// <summary>
        /// Defaults to 1 but is overwritten by every successful Init.
        /// </summary>
        int itemCount = 1;//物品id和物品数量
        UserData.USERDATETYPE usePriceType; //使用价格类型

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(itemShopId);
                send.WriteInt(itemCount);
                // The price type goes out as its underlying int value.
                send.WriteInt((int)usePriceType);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            //先检测数据是否有效
            if (datas.Length < 3)
            {
                // Fewer than three entries fails and leaves every field unchanged.
                return false;
            }
            itemShopId = (int)datas[0];
            itemCount = (int)datas[1];
            usePriceType = (UserData.USERDATETYPE)datas[2];
                
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
