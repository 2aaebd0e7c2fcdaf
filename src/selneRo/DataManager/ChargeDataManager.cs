/*
 * Keeps charge item records in a dictionary keyed by ID. The whole set is replaced whenever
 * OnServerNotifyUpdateChargeData receives a new list. Callers read one record by ID or by
 * predicate, or collect every match into a new list. ChargeItemData is a struct, so each lookup
 * hands out a copy, and its name and description texts are fetched from UIStringDataManager on
 * every read rather than stored. DynamicChargeData pairs one record with a bought count to work
 * out how many more can be bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.UIString;
using xGameUtility;

namespace selneRo.DataManager
{
    public class ChargeDataManager : TSingleton<ChargeDataManager>, IDisposable
    {
        private Dictionary<Int32, ChargeItemData> mChargeDataDic = new Dictionary<int, ChargeItemData>();

        public bool GetData(int ID, out ChargeItemData data)
        {
            return this.mChargeDataDic.TryGetValue(ID, out data);
        }

        /// <summary>
        /// 通过给定委托过滤其中的一条数据
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool GetDataByFunc(Func<ChargeItemData, bool> filter, out ChargeItemData data)
        {
            // Assigned first so the out parameter is set on every return path, including the
            // null-filter case.
            data = default(ChargeItemData);

            if (filter == null)
                return false;

            // Dictionary enumeration order is not a defined sort, so when several records match,
            // which one is returned should not be relied on.
            foreach (var item in this.mChargeDataDic.Values)
            {
                if (filter(item))
                {
                    data = item;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 通过委托来返回符合条件的列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        public List<ChargeItemData> GetDataListByFunc(Func<ChargeItemData, bool> filter)
        {
            // A null filter yields null rather than an empty list, so callers must check for both.
            if (filter == null)
                return null;

            List<ChargeItemData> retList = new List<ChargeItemData>();

            foreach (var item in this.mChargeDataDic.Values)
            {
                if (filter(item))
                {
                    retList.Add(item);
                }
            }

            return retList;
        }

        public void Dispose()
        {
            this.mChargeDataDic.Clear();
        }

        internal void OnServerNotifyUpdateChargeData(List<ChargeItemData> dataList)
        {
            if (dataList == null)
                return;

            // The old contents are cleared first, so the dictionary holds exactly the latest list,
            // while a null list keeps the old data. A repeated ID makes Dictionary.Add throw,
            // leaving only the entries added before it.
            this.mChargeDataDic.Clear();

            for (int i = 0; i < dataList.Count; i++)
            {
                this.mChargeDataDic.Add(dataList[i].ID, dataList[i]);
            }
        }
    }


    /// <summary>
    /// 这是一个实例变量，对应一条充值记录
    /// </summary>
    public struct ChargeItemData
    {
        public Int32 ID;
        public String ProductID;

        public Int32 NameId;
        public Int32 ShortDescId;
        public Int32 DescriptionId;

        public Int32 Sort;

        public String Icon;

        public ChargeType chargeType;

        public ChargePriceType PriceType;

        public Int32 RmbPrice;
        public Int32 DiamondPrice;
        public Int32 GoldPrice;

        public Int32 NormalCredit;
        public Int32 AddCredit;

        /// <summary>
        /// 可以买的数量，如果是0，则是无限量
        /// </summary>
        public Int32 LimitTime;

        public Boolean Recommendation;

        public Int32 RmbLimit;

        public String EffectName;

        /// <summary>
        /// Each read goes through the UI string manager, so the text follows whatever that manager
        /// currently returns for NameId.
        /// </summary>
        public String Name
        {
            get
            {
                return TSingleton<UIStringDataManager>.GetInstance().GetString(NameId);
            }
        }

        public String ShortDesc
        {
            get
            {
                return TSingleton<UIStringDataManager>.GetInstance().GetString(ShortDescId);
            }
        }

        public String Description
        {
            get
            {
                return TSingleton<UIStringDataManager>.GetInstance().GetString(DescriptionId);
            }
        }
    }

    /// <summary>
    /// Pairs one static charge record with per-player purchase state; the record stays a default
    /// struct until UpdateStaticData replaces it.
    /// </summary>
    public class DynamicChargeData
    {
        private ChargeItemData mStaticData = new ChargeItemData();

        public DynamicChargeData()
        {

        }

        public ChargeItemData StaticData
        {
            get
            {
                return this.mStaticData;
            }
        }

        public Int32 CurHasBoughtTime
        {
            get;
            internal set;
        }

        /// <summary>
        /// Remaining purchases, clamped at zero: with LimitTime 5 and 3 bought it is 2, and with 7
        /// bought it is 0 rather than -2.
        /// </summary>
        public Int32 CurCanBuyTime
        {
            get
            {
                return Mathf.Max(this.mStaticData.LimitTime - this.CurHasBoughtTime, 0);
            }
        }

        public Int32 RealAddCredit
        {
            get
            {
                return this.mStaticData.AddCredit;
            }
        }

        public Boolean IsLimitedItem
        {
            get
            { 
                return this.mStaticData.LimitTime > 0;
            }
        }

        /// <summary>
        /// Items with LimitTime 0 or below are unlimited and always buyable; limited items are
        /// buyable only while CurCanBuyTime is above zero.
        /// </summary>
        public Boolean CurrentCanBuy
        {
            get
            {
                return (!IsLimitedItem || CurCanBuyTime > 0);
            }
        }

        public Color BgColor { get; internal set; }

        public void UpdateStaticData(ChargeItemData initData)
        {
            this.mStaticData = initData;
        }

    }
}
