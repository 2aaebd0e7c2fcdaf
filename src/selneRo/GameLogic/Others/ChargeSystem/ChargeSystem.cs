/*
 * Runs the client side of the charge shop. OnNotifyConfigDataChanged merges config rows from
 * ChargeDataManager into a list of DynamicChargeData sorted by Sort. Server notices update
 * purchase counts and the player's running charge total. The two GetShowProductList methods filter
 * that list by purchasability and by comparing the total with each item's RmbLimit, with diamond
 * items in one list and all other types in the other. UpdateBgColor then colors the rows, and
 * purchase requests remember their config id until the result notice shows a message and raises
 * OnNotifyChargeResult.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using xGameUtility;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.Others.ChargeSystem
{
    public class ChargeSystem : TSingleton<ChargeSystem>, IDisposable
    {
        /// <summary>
        /// Holds one dynamic entry per config ID, built and refreshed only by
        /// OnNotifyConfigDataChanged; it stays empty until the first config notice.
        /// </summary>
        private List<DynamicChargeData> mAllChargeItemList = new List<DynamicChargeData>();
        /// <summary>
        /// Total money charged by the player; the init notice replaces it and update notices add to
        /// it.
        /// </summary>
        private TSimpleNotifier<int> mTotalChargeMoney = new TSimpleNotifier<int>(0);

        /// <summary>
        /// Config ID of the purchase awaiting a result. A second request before the result
        /// overwrites it, and every result notice resets it to 0.
        /// </summary>
        private int mTempChargeID;
        /// <summary>
        /// Cached by QuickJumpChargeErrorID; a value of 0 or below means it has not been read yet.
        /// </summary>
        private int quickJumpChargeErrorID;
        private Action<int, int> mOnBuyCountChanged;
        /// <summary>
        /// Raised with the config ID and new buy count after a server update for a known item.
        /// </summary>
        public event Action<int, int> OnBuyCountChanged
        {
            add { mOnBuyCountChanged += value; }
            remove { mOnBuyCountChanged -= value; }
        }

        private Action<int> mOnNotifyChargeResult;
        public event Action<int> OnNotifyChargeResult
        {
            add
            {
                mOnNotifyChargeResult += value;
            }
            remove
            {
                mOnNotifyChargeResult -= value;
            }
        }

        public xGameUtility.TSimpleNotifier<int> TotalChargeMoney { get { return mTotalChargeMoney; } }

        public int QuickJumpChargeErrorID
        {
            get
            {
                // Values of 0 or below trigger a new lookup on each access, so a parameter
                // configured as 0 is fetched every time.
                if (quickJumpChargeErrorID <= 0)
                    LevelInfoManager.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_JUMP_CHARGE, out quickJumpChargeErrorID);

                return quickJumpChargeErrorID;
            }
        }

        public ChargeSystem()
        { 
        }

        public void Dispose()
        {
        }

        public List<DynamicChargeData> GetShowProductList_Diamond()
        {
            List<DynamicChargeData> resultList = new List<DynamicChargeData>();

            for (int i = 0; i < mAllChargeItemList.Count; ++i)
            {
                // Items not currently purchasable are skipped before any other test.
                if (!mAllChargeItemList[i].CurrentCanBuy)
                    continue;

                ChargeItemData staticData = mAllChargeItemList[i].StaticData;
              
                // An item shows only once the total charged reaches its RmbLimit; for example, a
                // limit of 100 hides it at a total of 60 and shows it at 100.
                if (staticData.RmbLimit > mTotalChargeMoney.Value)
                    continue;

                if (mAllChargeItemList[i].StaticData.chargeType == ChargeType.Diamond)
                    resultList.Add(mAllChargeItemList[i]);   
            }

            return resultList;
        }

        public List<DynamicChargeData> GetShowProductList_MonthCard()
        {
            List<DynamicChargeData> resultList = new List<DynamicChargeData>();

            for (int i = 0; i < mAllChargeItemList.Count; ++i)
            {
                if (!mAllChargeItemList[i].CurrentCanBuy)
                    continue;

                ChargeItemData staticData = mAllChargeItemList[i].StaticData;

                if (staticData.RmbLimit > mTotalChargeMoney.Value)
                    continue;

                // Every non-diamond charge type lands in this list.
                if (mAllChargeItemList[i].StaticData.chargeType != ChargeType.Diamond)
                    resultList.Add(mAllChargeItemList[i]);
            }

            return resultList;
        }

        public DynamicChargeData GetProductData(int configID)
        {
            // Returns null when no entry has this config ID, including before any config notice.
            return mAllChargeItemList.Find((DynamicChargeData item) => { return item.StaticData.ID == configID; });
        }

        public void RequestCharge(int configID)
        {
            // Remembered so that a successful result can pass it on in OnServerNotifyChargeResult.
            mTempChargeID = configID;
            NetManager.GetInstance().SendToSeverMainProtcol((short)RemoteModel.ProtoCmdEnum.CMD_CHARGE_REQ, new object[] { configID });
        }

        public void RequestChargeByMoney(int configID, ChargePriceType priceType)
        {
            //检查金钱是否足够
            bool bEnough = CheckCanBuy(configID, priceType);
            // When the balance is short, no request is sent and mTempChargeID keeps its previous
            // value.
            if (!bEnough)
            {
                //提示玩家钱不够
                UILogicManager.GetInstance().ShowUIMessage(UIStringHelper.GetUIStringInfo(531));
            }
            else
            {
                mTempChargeID = configID;
                NetManager.GetInstance().SendToSeverMainProtcol((short)RemoteModel.ProtoCmdEnum.CMD_CHARGE_BYMONEY, new object[] { configID, priceType });
            }
        }
        //检查商品是否满足购买的条件
        private bool CheckCanBuy(int configID, ChargePriceType priceType)
        {
            ChargeItemData chargeData;
            // A config ID unknown to ChargeDataManager counts as not affordable.
            if (!TSingleton<ChargeDataManager>.GetInstance().GetData(configID, out chargeData))
            {
                return false;
            }

            bool bEnough = false;

            // Any price type other than Diamond or Gold leaves bEnough false, so the purchase is
            // refused locally.
            if (priceType == ChargePriceType.Diamond)
            {
                bEnough = UserData.GetInstance().charCredit >= chargeData.DiamondPrice;
            }
            else if (priceType == ChargePriceType.Gold)
            {
                bEnough = UserData.GetInstance().charGold >= chargeData.GoldPrice;
            }

            return bEnough;
        }

        internal void OnServerNotifyChargeResult(ChargeResult result)
        {
            // Result code 0 means success; any other code is shown through the error-message
            // lookup.
            if (result.resultCode == 0)
            {
                UILogicManager.GetInstance().ShowUIMessage(UILogic.UIStringHelper.GetUIStringInfo(556));
				
				// Receives the remembered config ID, which is the latest request sent before this
				// result.
				Others.CorpsSystem.AfreecaMgr.GetInstance().OnNotifyAfreecaChocolate (mTempChargeID);
            }
            else
            {
                UILogicManager.GetInstance().ShowErrorMessage(result.resultCode);
            }

            if (mOnNotifyChargeResult != null)
                mOnNotifyChargeResult(result.resultCode);

            // Cleared only after listeners run, so handlers still see the pending ID during the
            // callback.
            mTempChargeID = 0;
        }

        public void RequestBuyRelive()
        {
            // Goes over the combat channel rather than the main one and leaves mTempChargeID
            // untouched.
            NetManager.GetInstance().SendToServerCombatProtcol((short)RemoteModel.ProtoCmdEnum.CMD_BUY_RELIVE);
        }

        internal void OnServerNotifyUpdateBuyCount(int configID, int buyCount)
        {
            // Updates for config IDs not in the list are dropped without notifying anyone.
            DynamicChargeData data = mAllChargeItemList.Find((DynamicChargeData item) => { return item.StaticData.ID == configID; });
            if (data == null)
                return;

            data.CurHasBoughtTime = buyCount;
            if (mOnBuyCountChanged != null)
                mOnBuyCountChanged(configID, buyCount);
        }

        internal void OnServerNotifyInitChargeMoney(int totalChargeMoney)
        {
            mTotalChargeMoney.Value = totalChargeMoney;
        }

        internal void OnServerNotifyUpdateChargeMoney(int chargeMoney)
        {
            // Adds to the total; for example, a total of 60 and a charge of 40 give 100, which
            // would unlock a limit-100 item.
            mTotalChargeMoney.Value += chargeMoney;
        }

        internal void OnNotifyConfigDataChanged()
        {
            // The filter accepts every row, so all charge configs are fetched.
            List<ChargeItemData> tempList = TSingleton<ChargeDataManager>.GetInstance().GetDataListByFunc((ChargeItemData data) => { return true; });
            if (tempList == null)
                return;

            for (int i = 0; i < tempList.Count; ++i)
            {
                // Matching by ID updates existing entries in place, and entries whose ID no longer
                // appears in config are not removed.
                DynamicChargeData data = mAllChargeItemList.Find((DynamicChargeData item) => { return item.StaticData.ID == tempList[i].ID; });
                if (data != null)
                {
                    data.UpdateStaticData(tempList[i]);
                }
                else
                {
                    data = new DynamicChargeData();
                    data.UpdateStaticData(tempList[i]);
                    mAllChargeItemList.Add(data);
                }
            }
            SortList();
        }

        private void SortList()
        {
            // Sorts ascending by Sort; List.Sort is unstable, so items with equal Sort values may
            // change order.
            mAllChargeItemList.Sort((DynamicChargeData d1, DynamicChargeData d2) =>
            {
                return d1.StaticData.Sort.CompareTo(d2.StaticData.Sort);
            });
        }


        /// <summary>
        /// Diamond and non-diamond rows keep separate counters, so each group's colors run from its
        /// own first row; for example, rows D, G, D get indexes 0, 0, 1.
        /// </summary>
        public void UpdateBgColor(List<DynamicChargeData> list)
        {
            if (list == null)
                return;

            int diamondIndex = 0;
            int goldIndex = 0;

            for (int i = 0; i < list.Count; ++i )
            {
                ChargeItemData data = list[i].StaticData;
                if (data.chargeType == ChargeType.Diamond)
                {
                    list[i].BgColor = GetBgColor(list[i].StaticData.chargeType, diamondIndex);
                    ++diamondIndex;
                }
                else
                {
                    list[i].BgColor = GetBgColor(list[i].StaticData.chargeType, goldIndex);
                    ++goldIndex;
                }
            }
        }

        private Color GetBgColor(ChargeType chargeType, int showIndex)
        {
            Color retColor;

            if (chargeType == ChargeType.Diamond)
            {
                // Diamond colors repeat every 11 rows, and the RGB values mirror around index 5,
                // so index i matches index 10 minus i; row 12 uses index 1.
                showIndex %= 11;
                switch (showIndex)
                {
                    case 0:
                        retColor = new Color((float)33 / 255, 0, (float)81 / 255);
                        break;
                    case 1:
                        retColor = new Color((float)46 / 255, 0, (float)81 / 255);
                        break;
                    case 2:
                        retColor = new Color((float)59 / 255, 0, (float)81 / 255);
                        break;
                    case 3:
                        retColor = new Color((float)72 / 255, 0, (float)81 / 255);
                        break;
                    case 4:
                        retColor = new Color((float)81 / 255, 0, (float)76 / 255);
                        break;
                    case 5:
                        retColor = new Color((float)81 / 255, 0, (float)71 / 255);
                        break;
                    case 6:
                        retColor = new Color((float)81 / 255, 0, (float)76 / 255);
                        break;
                    case 7:
                        retColor = new Color((float)72 / 255, 0, (float)81 / 255);
                        break;
                    case 8:
                        retColor = new Color((float)59 / 255, 0, (float)81 / 255);
                        break;
                    case 9:
                        retColor = new Color((float)46 / 255, 0, (float)81 / 255);
                        break;
                    case 10:
                        retColor = new Color((float)33 / 255, 0, (float)81 / 255);
                        break;
                    // Reached only for a negative index, since the modulo keeps other values
                    // between 0 and 10.
                    default:
                        retColor = new Color((float)33 / 255, 0, (float)81 / 255);
                        break;
                }
            }  
            else
            {
                // Other types cycle through three colors; for example, the fourth such row gets
                // index 3, which wraps to 0.
                showIndex %= 3;
                switch (showIndex)
                {
                    case 0:
                        retColor = new Color(0, (float)81 / 255, (float)81 / 255);
                        break;
                    case 1:
                        retColor = new Color(0, (float)60 / 255, (float)81 / 255);
                        break;
                    case 2:
                        retColor = new Color(0, (float)36 / 255, (float)81 / 255);
                        break;
                    default:
                        retColor = new Color(0, (float)81 / 255, (float)81 / 255);
                        break;
                }
            }

            return retColor;
        }
    }
}
