/*
 * Keeps the client-side state of timed purchase entries that can have a winner, plus the player's
 * purchases and award records, and decides which entry of each item to show. setCloudItemList
 * groups incoming entries by itemId into rows in allItemInfos and indexes them by keyId in
 * allItemDic. It then calls FilterCloudItemList, which sorts the rows and their entries, rebuilds
 * itemIdRowDic and picks one display entry per row into cloudItemList, with special rows first.
 * Later server updates go through UpdateDetailInfo, which can swap the shown entry. Status queries
 * compare each entry's purchase window with ServerTime.CurServerTime, so their answers change as
 * server time moves.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;

namespace selneRo.GameLogic.Others.CloudSystem
{
    /// <summary>
    /// Singleton reached through TSingleton&lt;CloudSystem&gt;.GetInstance().
    /// CloudItemInfo.GetStatus calls back into this instance, so status answers depend on the
    /// entries registered here.
    /// </summary>
    public class CloudSystem : TSingleton<CloudSystem>, IDisposable
    {
        public CloudSystem()
        {
        }
        /// <summary>
        /// Empties the item, display and purchase collections and their indexes. awardList,
        /// itemIdRowDic and priceWeightDic keep their contents.
        /// </summary>
        public void Dispose()
        {
            allItemInfos.Clear();
            cloudItemList.Clear();
            myBuyList.Clear();
            allItemDic.Clear();
            myBuyDic.Clear();
        }
        /// <summary>
        /// Builds six sample entries (keyIds 100 to 105) whose cost types alternate between 1004
        /// and 1005, and sends them through setCloudItemList. The two entries with itemId 4001 land
        /// in the same row if BattlePropManager knows that item. It clears allItemInfos but not
        /// allItemDic.
        /// </summary>
        public void generateTestCloudData()
        {
            allItemInfos.Clear();
            List<CloudItemInfo> itemlist = new List<CloudItemInfo>();
            int[] itemIds = { 413, 4001, 4001, 20501, 71018, 742111 };
            for (int i = 0; i < 6; i++)
            {
                CloudItemInfo newInfo = new CloudItemInfo();
                newInfo.keyId = i + 100;
                newInfo.itemId = itemIds[i];
                newInfo.costType = 1004 + (i % 2);
                newInfo.costUnit = 50;
                newInfo.cfgMaxBuyTimes = 90;
                newInfo.cfgMaxTimesPerOne = 20;
                newInfo.hasBuyTimes = 10;
                newInfo.sortType = 0;
                newInfo.beginTime = "2016年5月28日";
                newInfo.endTime = "2016年6月28日";
                newInfo.buyBeginTime = "8:00:00";
                newInfo.buyEndTime = "12:00:00";
                itemlist.Add(newInfo);
            }
            setCloudItemList(itemlist);
        }
        /// <summary>
        /// Fills myBuyList with twelve samples whose itemIds cycle through 1000 to 1003 and whose
        /// buyStatus cycles through 0, 1 and 2. myBuyDic is not touched, so FindBuyInfo and
        /// GetMyBoughtNum do not see these samples.
        /// </summary>
        public void generateTestMyBuyData()
        {
            myBuyList.Clear();
            for (int i = 0; i < 12; i++)
            {
                CloudMineItemInfo newInfo = new CloudMineItemInfo();
                newInfo.showKey = 100 + i;
                newInfo.itemId = 1000 + (i % 4);
                newInfo.buyNum = i;
                newInfo.buyStatus = (i % 3);
                myBuyList.Add(newInfo);
            }
        }
        /// <summary>
        /// Replaces awardList with twelve sample records with periods 100 to 111.
        /// </summary>
        public void generateTestDetailData()
        {
            awardList.Clear();
            for (int i = 0; i < 12; i++)
            {
                CloudAwardInfo newInfo = new CloudAwardInfo();
                newInfo.period = 100 + i;
                newInfo.name = "testName" + i;
                newInfo.buyNum = i;
                awardList.Add(newInfo);
            }
        }
		
		/// <summary>
		/// Returns true when the entry now displayed for info.itemId is not the one
		/// FindShowCloudItemIdx would pick at this moment, found by comparing its stored colIdx
		/// with a freshly computed column. It returns false when the item has no row, or when the
		/// computed column is out of range, which includes -1 and the int.MaxValue returned for a
		/// row with no usable entry.
		/// </summary>
		public bool NeedUpdateItem(CloudItemInfo info)
		{
			int itemRow = -1;
			if(itemIdRowDic.ContainsKey(info.itemId))
			{
				itemRow = itemIdRowDic[info.itemId];
			}
			int newColIdx = -1;
			if(itemRow >= 0 && itemRow < allItemInfos.Count)
			{
				newColIdx = FindShowCloudItemIdx(allItemInfos[itemRow]);
			}
			if(newColIdx >= 0 && newColIdx < allItemInfos[itemRow].Count)
			{
				for(var i = 0;i < cloudItemList.Count;i++)
				{
					if(info.itemId == cloudItemList[i].itemId && cloudItemList[i].colIdx != newColIdx)
					{
						return true;
					}
				}
			}
			return false;
		}

        /// <summary>
        /// Drops the grouped rows and the keyId index. cloudItemList and itemIdRowDic keep their
        /// old contents until the next setCloudItemList rebuilds them.
        /// </summary>
        public void ClearAllItem()
        {
            allItemInfos.Clear();
            allItemDic.Clear();
        }
        /// <summary>
        /// Merges new entries into the existing rows and removes nothing. Replacing the whole set
        /// therefore needs ClearAllItem first.
        /// </summary>
        public void setCloudItemList(List<CloudItemInfo> newlist)
        {
            // Weights that SortFunc uses to order cost types: 1005 comes before 1011, which comes
            // before 1004. Comparing an entry with any other costType makes SortFunc throw
            // KeyNotFoundException.
            if (priceWeightDic == null)
            {
                priceWeightDic = new Dictionary<int, int>();
                priceWeightDic.Add(1005, 1);
                priceWeightDic.Add(1011, 2);
                priceWeightDic.Add(1004, 3);
            }
            if (newlist == null)
                return;
            for (int i = 0; i < newlist.Count; i++)
            {
                var newItem = newlist[i];

                // Entries whose itemId has no prop data are dropped and never reach allItemDic.
                if (TSingleton<BattlePropManager>.GetInstance().GetData(newItem.itemId) == null)
                    continue;
                // Finds the row for this itemId, and an empty row also matches and is reused. Each
                // non-empty row therefore holds a single itemId, which the itemId-to-row map in
                // FilterCloudItemList relies on.
                List<CloudItemInfo> itemlist = allItemInfos.Find((list) => {
                    return list.Count == 0 || (list.Count > 0 && list[0].itemId == newItem.itemId);
                });
                if (itemlist == null)
                {
                    itemlist = new List<CloudItemInfo>();
                    allItemInfos.Add(itemlist);
                }
                itemlist.Add(newItem);
                // A repeated keyId overwrites its index entry, but the entry is still appended to
                // its row again.
                allItemDic[newItem.keyId] = newItem;
            }
            
            // Rebuilds the sort order, itemIdRowDic and cloudItemList from all rows, including
            // rows added by earlier calls.
            FilterCloudItemList();
        }
        /// <summary>
        /// Replaces the purchase list and its keyId index. A duplicate keyId in newlist makes
        /// Dictionary.Add throw ArgumentException, leaving both collections partly filled.
        /// </summary>
        public void setMyBuyList(List<CloudMineItemInfo> newlist)
        {
            myBuyList.Clear();
            myBuyDic.Clear();
            if (newlist == null)
                return;
            for (int i = 0; i < newlist.Count; i++)
            {
                myBuyList.Add(newlist[i]);
                myBuyDic.Add(newlist[i].keyId, newlist[i]);
            }
        }
        /// <summary>
        /// Copies the given records into awardList; null leaves it empty.
        /// </summary>
        public void setAwardList(List<CloudAwardInfo> newlist)
        {
            awardList.Clear();
            if (newlist == null)
                return;
            for (int i = 0; i < newlist.Count; i++)
            {
                awardList.Add(newlist[i]);
            }
        }
        /// <summary>
        /// Applies a server update to the stored entry with the same keyId. The row's display
        /// column is recomputed only when that entry now has a winner or has reached
        /// cfgMaxBuyTimes. In that case every cloudItemList slot showing that itemId is replaced by
        /// the newly chosen entry, and the method returns true if the column is valid. Unknown keys
        /// return false. Passing rowIdx skips the itemIdRowDic lookup.
        /// </summary>
        public bool UpdateDetailInfo(CloudDetailInfo info,int rowIdx = -1)
        {
            CloudItemInfo ciInfo = null;
            if (allItemDic.ContainsKey(info.keyId))
            {
                ciInfo = allItemDic[info.keyId];
                ciInfo.winnerId = info.winnerId;
                ciInfo.hasBuyTimes = info.hasBuyTimes;
                if (info.winnerId > 0 || info.hasBuyTimes >= ciInfo.cfgMaxBuyTimes)
                {
                    if(rowIdx < 0 && itemIdRowDic.ContainsKey(ciInfo.itemId))
                    {
                        rowIdx = itemIdRowDic[ciInfo.itemId];
                    }
                    int col = FindShowCloudItemIdx(allItemInfos[rowIdx]);
                    if (col >= 0)
                    {
                        allItemInfos[rowIdx][col].colIdx = col;
                        for (var i = 0; i < cloudItemList.Count; i++)
                        {
                            if (ciInfo.itemId == cloudItemList[i].itemId)
                            {
                                cloudItemList[i] = allItemInfos[rowIdx][col];
                                cloudItemList[i].colIdx = col;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the displayed entry at a cloudItemList position, or null when idx is out of
        /// range.
        /// </summary>
        public CloudItemInfo GetItemInfo(int idx)
        {
            if (idx >= 0 && idx < cloudItemList.Count)
            {
                return cloudItemList[idx];
            }
            return null;
        }


        /// <summary>
        /// Counts the entries in itemId's row that close at the same buyEndTime as the keyId entry
        /// and have no winner yet. Example: a row with three entries ending at 12:00, one of them
        /// with winnerId 7, gives 2. Returns 0 when keyId is unknown or itemId has no row.
        /// </summary>
        public int GetAwardableNum(int keyId,int itemId)
        {
            int awardableCount = 0;
            DateTime buyEndTime = new DateTime();
            bool isFind = false;

            CloudItemInfo info = null;
            if(allItemDic.ContainsKey(keyId))
            {
                info = allItemDic[keyId];
            }
            if(info != null)
            {
                buyEndTime = GetServerTime(info.buyEndTime);
                isFind = true;
            }
            if(!isFind)
            {
                return awardableCount;
            }
            int row = -1;
            if (itemIdRowDic.ContainsKey(itemId))
            {
                row = itemIdRowDic[itemId];
            }
            if (row >= 0 && row < cloudItemList.Count)
            {
                for (int i = 0; i < allItemInfos[row].Count;i++ )
                {
                    if(GetServerTime(allItemInfos[row][i].buyEndTime).CompareTo(buyEndTime) == 0)
                    {
                        if (TSingleton<CloudSystem>.GetInstance().IsAwardDeliver(allItemInfos[row][i].keyId))
                            continue;
                        awardableCount++;
                    }
                }
            }
            return awardableCount;
        }
        /// <summary>
        /// Searches the display list in order for the first slot showing itemid and returns -1 when
        /// there is none. Every displayed keyId must exist in allItemDic, or the indexer throws.
        /// </summary>
        public int GetItemIndex(int itemid)
        {
            int index = -1;
            for (int i = 0; i < cloudItemList.Count; ++i)
            {
                CloudItemInfo ciInfo = allItemDic[cloudItemList[i].keyId];
                if (ciInfo.itemId == itemid)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        /// <summary>
        /// Builds an "HH:mm-HH:mm" range for the first displayed item. Among the entries in its row
        /// whose begin and end calendar dates match that item's, it takes the earliest begin time
        /// of day and the latest end time of day. Example: entries 8:00-12:00 and 14:00-18:00 on
        /// the same dates give "08:00-18:00". Returns an empty string when nothing is displayed or
        /// the item has no row.
        /// </summary>
        public string GetCurrTimeInterval()
        {
            if (cloudItemList.Count > 0)
            {
                CloudItemInfo firstInfo = cloudItemList[0];
                int row = -1;
                if (itemIdRowDic.ContainsKey(firstInfo.itemId))
                {
                    row = itemIdRowDic[firstInfo.itemId];
                    if (row >= 0 && row < allItemInfos.Count)
                    {
                        List<CloudItemInfo> itemlist = allItemInfos[row];
                        DateTime minBeginTime = GetServerTime(firstInfo.buyBeginTime);
                        DateTime maxEndTime = GetServerTime(firstInfo.buyEndTime);
                        DateTime minTimeOfBegin, maxTimeOfEnd;
                        minTimeOfBegin = minBeginTime;
                        maxTimeOfEnd = maxEndTime;
                        for (int i = 0; i < itemlist.Count; i++)
                        {
                            var itemBeginTime = GetServerTime(itemlist[i].buyBeginTime);
                            var itemEndTime = GetServerTime(itemlist[i].buyEndTime);
                            if (minBeginTime.ToShortDateString().CompareTo(itemBeginTime.ToShortDateString()) == 0
                                && maxEndTime.ToShortDateString().CompareTo(itemEndTime.ToShortDateString()) == 0)
                            {
                                // Reparsing the ToShortTimeString text puts both values on the
                                // same date, so only the time of day is compared.
                                DateTime itemTime = DateTime.Parse(itemBeginTime.ToShortTimeString());
                                if (itemTime.CompareTo(DateTime.Parse(minTimeOfBegin.ToShortTimeString())) < 0)
                                {
                                    minTimeOfBegin = itemBeginTime;
                                }
                                if (DateTime.Parse(itemEndTime.ToShortTimeString()).CompareTo(DateTime.Parse(maxTimeOfEnd.ToShortTimeString())) > 0)
                                {
                                    maxTimeOfEnd = itemEndTime;
                                }
                            }
                        }
                        return minTimeOfBegin.ToString("HH:mm") + "-" + maxTimeOfEnd.ToString("HH:mm");
                    }

                }
               
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the player's purchase record for a keyId, or null when there is none.
        /// </summary>
        public CloudMineItemInfo FindBuyInfo(int keyid)
        {
            CloudMineItemInfo binfo = null;
            if (myBuyDic.ContainsKey(keyid))
            {
                binfo = myBuyDic[keyid];
            }
            return binfo;
        }
        /// <summary>
        /// Returns the stored entry for a keyId, or null when there is none.
        /// </summary>
        public CloudItemInfo FindItemInfo(int keyid)
        {
            CloudItemInfo ciInfo = null;
            if (allItemDic.ContainsKey(keyid))
            {
                ciInfo = allItemDic[keyid];
            }
            return ciInfo;
        }
        /// <summary>
        /// Picks which entry of a row, sorted by buyEndTime, to show. The first entry whose window
        /// is open and has no winner is returned at once. Otherwise firstSellingCol ends at the
        /// first entry that is not yet open, and firstSoldOutCol at the last entry that has ended
        /// or already has a winner. If only one kind exists, its index is returned. A null list
        /// gives -1, and a list with no usable entry gives int.MaxValue.
        /// </summary>
        private int FindShowCloudItemIdx(List<CloudItemInfo> itemlist)
        {
            int colIdx = -1;

            if (itemlist != null)
            {
                int firstSoldOutCol = int.MaxValue;

                int firstSellingCol = int.MaxValue;
                //在拍卖中找c，并且在有人中奖的时候c要往右移一个。
                for (int i = 0; i < itemlist.Count; i++)
                {
                    var item = itemlist[i];
                    if (item == null)
                        continue;

                    DateTime beginTime = GetServerTime(item.buyBeginTime);
                    DateTime endTime = GetServerTime(item.buyEndTime);

                    DateTime serverTime = ServerTime.CurServerTime; ;


                    // This entry is not open yet, and only the earliest such entry is kept.
                    if (serverTime.CompareTo(beginTime) < 0)
                    {
                        if(firstSellingCol == int.MaxValue)
                        {
                            firstSellingCol = i;
                        }
                    }
                    else
                    {
                        // firstSoldOutCol is overwritten on every match, so despite its name it
                        // ends at the last entry that has closed or has a winner.
                        DateTime currTime = ServerTime.CurServerTime;
                        if (currTime.CompareTo(endTime) > 0)
                        {
                            //已结束
                            firstSoldOutCol = i;
                        }
                        else
                        {
                            if(item.winnerId <= 0)
                            {
                                return i;
                            }else
                            {
                                firstSoldOutCol = i;
                            }
                        }
                    }
                }
                //虽然已经开始了，但是已经买光了或者自己已经买过了
                colIdx = Math.Min(firstSellingCol, firstSoldOutCol);
                // When both kinds exist, the closed entry stays shown until midnight after the
                // buyBeginTime date of the lower index, and then the unopened entry takes over.
                // Example: entry 1 has a winner and entry 2 is not open, with entry 1 beginning on
                // day D, so 1 is returned until D+1 00:00 and 2 after that.
                if (firstSellingCol < int.MaxValue && firstSoldOutCol < int.MaxValue)
                {
                    DateTime beginTime = GetServerTime(itemlist[colIdx].buyBeginTime);
                    DateTime hideTime = beginTime.Date.AddDays(1);
                    if (ServerTime.CurServerTime.CompareTo(hideTime) < 0)
                    {   //未到第二天的开始都停留到购买场
                        return firstSoldOutCol;
                    }
                    return firstSellingCol;
                }
            }
            return colIdx;
        }

        /// <summary>
        /// True when every entry in the row that shares the keyId entry's buyEndTime has status
        /// SoldOut, including when no entry matches. It is false as soon as one entry differs, or
        /// when no row is found. itemid defaults to the keyId entry's item. For an unknown keyid
        /// the end time stays DateTime.MinValue, which only matches entries whose buyEndTime fails
        /// to parse.
        /// </summary>
        public bool AllSoldOut(int keyid,int itemid = -1)
        {
            bool sellingAll = false;
            DateTime endTime = new DateTime();
            if (allItemDic.ContainsKey(keyid))
            {
                endTime = GetServerTime(allItemDic[keyid].buyEndTime);
            }
            if(itemid < 0 && allItemDic.ContainsKey(keyid))
            {
                itemid = allItemDic[keyid].itemId;
            }
            if(itemid >= 0 && itemIdRowDic.ContainsKey(itemid))
            {
                int row = itemIdRowDic[itemid];
                List<CloudItemInfo> iteminfos = allItemInfos[row];
                for (int i = 0; i < iteminfos.Count;i++ )
                {
                    var chkEndTime = GetServerTime(iteminfos[i].buyEndTime);
                    if (endTime.CompareTo(chkEndTime) == 0)
                    {
                        var status = iteminfos[i].GetStatus();
                        if (status != CloudDefine.CloudStatus.SoldOut)
                            return false;
                    }
                }
                sellingAll = true;
            }
            return sellingAll;
        }
        /// <summary>
        /// True when no entry in the row sharing the keyId entry's buyEndTime still ends after the
        /// current server time, meaning that purchase phase has closed. It is false while one entry
        /// is still running, or when no row is found. Defaults work as in AllSoldOut.
        /// </summary>
        public bool IsPhraseOver(int keyid, int itemid = -1)
        {
            bool allOver = false;
            DateTime endBuyTime = new DateTime();
            if (allItemDic.ContainsKey(keyid))
            {
                endBuyTime = GetServerTime(allItemDic[keyid].buyEndTime);
            }
            if(itemid < 0 && allItemDic.ContainsKey(keyid))
            {
                itemid = allItemDic[keyid].itemId;
            }
            if(itemid >= 0 && itemIdRowDic.ContainsKey(itemid))
            {
                int row = itemIdRowDic[itemid];
                List<CloudItemInfo> iteminfos = allItemInfos[row];
                for (int i = 0; i < iteminfos.Count;i++ )
                {
                    var chkBeginTime = GetServerTime(iteminfos[i].buyBeginTime);
                    var chkEndTime = GetServerTime(iteminfos[i].buyEndTime);
                    if(endBuyTime.CompareTo(chkEndTime) == 0 && chkEndTime.CompareTo(ServerTime.CurServerTime) > 0)
                    {
                        return false;
                    }
                }
                allOver = true;
            }
            return allOver;
        }

        /// <summary>
        /// Returns the player's buyNum recorded in myBuyDic for info's keyId, or 0 for a null info
        /// or a missing record.
        /// </summary>
        public int GetMyBoughtNum(CloudItemInfo info)
        {
            int boughtCount = 0;
            CloudMineItemInfo buyInfo = null;
            if (info != null && myBuyDic.ContainsKey(info.keyId))
                buyInfo = myBuyDic[info.keyId];
            if (buyInfo != null)
            {
                boughtCount = buyInfo.buyNum;
            }
            return boughtCount;
        }
        /// <summary>
        /// An entry counts as awarded when its stored winnerId is positive, and an unknown key
        /// counts as not awarded.
        /// </summary>
        public bool IsAwardDeliver(int keyid)
        {
            if(allItemDic.ContainsKey(keyid))
            {
                CloudItemInfo info = allItemDic[keyid];
                if(info.winnerId > 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Parses a date or time string and passes the result through ServerTime.AddOffsetTimeZone.
        /// When parsing fails, it returns DateTime.MinValue without that adjustment. A time-only
        /// string such as "8:00:00" parses onto the current date.
        /// </summary>
        public static DateTime GetServerTime(string time)
        {
            DateTime ret;
            bool ok = DateTime.TryParse(time, out ret);
            if (ok)
            {
                ret = ServerTime.AddOffsetTimeZone(ret);
            }
            return ret;
        }
        /// <summary>
        /// Orders entries by CloudStatus value (Selling first, Possess last), then by the
        /// priceWeightDic weight of costType, then by larger hasBuyTimes first. It never returns 0,
        /// because ties fall through to 1.
        /// </summary>
        int SortFunc(CloudItemInfo a,CloudItemInfo b)
        {
            var s1 = (int)a.GetStatus();
            var s2 = (int)b.GetStatus();
            if (s1 < s2)
            {
                return -1;
            }
            if(s1 > s2)
            {
                return 1;
            }
            var w1 = priceWeightDic[a.costType];
            var w2 = priceWeightDic[b.costType];
            if (w1 < w2)
                return -1;
            if (w1 > w2)
            {
                return 1;
            }
            if(a.hasBuyTimes > b.hasBuyTimes)
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Rows are sorted before itemIdRowDic is built so the stored indexes match the final row
        /// order. Each row's entries are ordered by buyEndTime and then keyId, which is the order
        /// FindShowCloudItemIdx expects.
        /// </summary>
        void FilterCloudItemList()
        {
            
            cloudItemList.Clear();
            itemIdRowDic.Clear();
            // Rows compare by their first entry, and an empty row on either side returns 1.
            allItemInfos.Sort((a,b)=> {
                if (a.Count == 0)
                    return 1;
                if (b.Count == 0)
                    return 1;
                return SortFunc(a[0], b[0]);
            });
            for(var ri = 0;ri < allItemInfos.Count;ri++)
            {
                List<CloudItemInfo> itemlist = allItemInfos[ri];
                // Entries that end at the same time fall back to keyId order, lowest first.
                itemlist.Sort((a, b) => {
                    DateTime aEndTime = GetServerTime(a.buyEndTime);
                    DateTime bEndTime = GetServerTime(b.buyEndTime);
                    int compareRet = aEndTime.CompareTo(bEndTime);
                    if (compareRet < 0)
                        return -1;
                    if (compareRet > 0)
                        return 1;
                    if (a.keyId < b.keyId)
                        return -1;
                    return 1;
                });
                if (itemlist.Count > 0)
                {
                    // Keyed by the row's itemId. Dictionary.Add would throw if two rows shared an
                    // itemId, which the grouping in setCloudItemList prevents for non-empty rows.
                    itemIdRowDic.Add(itemlist[0].itemId, ri);
                }
            }
            
            List<CloudItemInfo> ItemList = new List<CloudItemInfo>();
            List<CloudItemInfo> SpecItemList = new List<CloudItemInfo>();
            for(var r = 0;r < allItemInfos.Count;r++)
            { 
                List<CloudItemInfo> itemlist = allItemInfos[r];
                if(itemlist.Count > 0)
                {
                    int colIdx = FindShowCloudItemIdx(itemlist);
                    if (colIdx >= 0)
                    {
                        itemlist[colIdx].colIdx = colIdx;
                    }
                    // Whether a row goes to the special list depends on its first entry's
                    // sortType, not on the entry being shown.
                    if(itemlist[0].sortType > 0)
                    {
                        SpecItemList.Add(itemlist[colIdx]);
                    }else
                    {
                        ItemList.Add(itemlist[colIdx]);
                    }
                    
                }
            }
            // Special rows come first, ordered by sortType ascending and then by SortFunc. Regular
            // rows keep the row order from the earlier sort.
            SpecItemList.Sort((a, b) => {
                if (a.sortType > b.sortType)
                {
                    return 1;
                }
                if (a.sortType < b.sortType)
                {
                    return -1;
                }
                return SortFunc(a, b);
            });
            for(int i = 0;i < SpecItemList.Count;i++)
            {
                cloudItemList.Add(SpecItemList[i]);
            }
            for(int i = 0;i < ItemList.Count;i++)
            {
                cloudItemList.Add(ItemList[i]);
            }
            
        }
        /// <summary>
        /// Maps costType to weight and is created on the first setCloudItemList call. It is null
        /// before that, so SortFunc cannot run earlier.
        /// </summary>
        Dictionary<int, int> priceWeightDic;
        /// <summary>
        /// One row per itemId, with each row's entries sorted by buyEndTime after
        /// FilterCloudItemList.
        /// </summary>
        List<List<CloudItemInfo>> allItemInfos = new List<List<CloudItemInfo>>();
        /// <summary>
        /// Display list with one entry per non-empty row, special rows first.
        /// </summary>
        public List<CloudItemInfo> cloudItemList = new List<CloudItemInfo>();
        public List<CloudMineItemInfo> myBuyList = new List<CloudMineItemInfo>();
        public List<CloudAwardInfo> awardList = new List<CloudAwardInfo>();
        /// <summary>
        /// Every accepted entry by keyId. These are the same objects held in allItemInfos, so
        /// updates made through this map also show in the rows.
        /// </summary>
        public Dictionary<int, CloudItemInfo> allItemDic = new Dictionary<int, CloudItemInfo>();
        /// <summary>
        /// The player's purchase records by keyId, filled only by setMyBuyList.
        /// </summary>
        public Dictionary<int, CloudMineItemInfo> myBuyDic = new Dictionary<int, CloudMineItemInfo>();
        /// <summary>
        /// Maps itemId to an index into allItemInfos. It is valid only for the row order produced
        /// by the last FilterCloudItemList.
        /// </summary>
        public Dictionary<int, int> itemIdRowDic = new Dictionary<int, int>();
    }
    public class CloudDefine
    {
        /// <summary>
        /// The numeric values set the sort priority in SortFunc, so reordering the members changes
        /// display order.
        /// </summary>
        public enum CloudStatus
        {
            Selling = 1,
            SoldOut,
            Passed,
            NotOpen,
            Possess,
        }
        public enum CloudCostType
        {
            Dimand = 0,
            Gold = 1,
        }
    }
    /// <summary>
    /// One purchase window for one item, identified by keyId. Entries sharing an itemId form one
    /// row in CloudSystem, and the setters are internal.
    /// </summary>
    public class CloudItemInfo : IDisposable
    {

        public int keyId
        {
            get;
            internal set;
        }
        public int itemId
        {
            get;
            internal set;
        }
        public int costType
        {
            get;
            internal set;
        }
        public int costUnit
        {
            get;
            internal set;
        }
        public int cfgMaxBuyTimes
        {
            get;
            internal set;
        }
        public int cfgMaxTimesPerOne
        {
            get;
            internal set;
        }
        public int hasBuyTimes
        {
            get;
            internal set;
        }
        public int sortType
        {
            get;
            internal set;
        }
        public int winnerId
        {
            get;
            internal set;
        }

        public string beginTime
        {
            get;
            internal set;
        }
        public string endTime
        {
            get;
            internal set;
        }

        public string buyBeginTime
        {
            get;
            internal set;
        }
        public string buyEndTime
        {
            get;
            internal set;
        }
        /// <summary>
        /// Index of this entry within its row, written when the entry is chosen for display; it
        /// stays 0 otherwise.
        /// </summary>
        public int colIdx
        {
            get;
            internal set;
        }
        /// <summary>
        /// True only when TimeLimitItemMgr reports the item as a permanent possession. Inscriptions
        /// never count, prop classes not listed fall back to the Hero type, and an item with no
        /// prop data gives false.
        /// </summary>
        public bool isPossessed()
        {
            var belongingType = StoreItem.BelongingType.Hero;
            BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(itemId);
            bool isPermanent = false;
            if (prop != null)
            {
                switch (prop.ClassType)
                {
                    case PropClassType.Hero:
                        belongingType = StoreItem.BelongingType.Hero;
                        break;
                    case PropClassType.Skin:
                        belongingType = StoreItem.BelongingType.Skin;
                        break;
                    case PropClassType.Decoration:
                        belongingType = StoreItem.BelongingType.Decoration;
                        break;
                    case PropClassType.Weapon:
                        belongingType = StoreItem.BelongingType.Weapon;
                        break;
                    case PropClassType.Inscription:
                        belongingType = StoreItem.BelongingType.Amulet;
                        break;
                    default:
                        break;
                }
                isPermanent = TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(belongingType, itemId);
                if (isPermanent && (prop.ClassType != PropClassType.Inscription))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Statuses are checked in this order: Possess; NotOpen before buyBeginTime; after
        /// buyEndTime, SoldOut if awarded and Passed otherwise. Inside the window the result is
        /// SoldOut when awarded or when hasBuyTimes reaches cfgMaxBuyTimes, and Selling otherwise.
        /// The award check goes through the singleton's allItemDic by keyId, not through this
        /// object's own winnerId.
        /// </summary>
        public CloudDefine.CloudStatus GetStatus()
        {
            //先检查是否拥有了
            if(isPossessed())
            {
                return CloudDefine.CloudStatus.Possess;
            }
            DateTime beginTime = CloudSystem.GetServerTime(buyBeginTime);
            DateTime endTime = CloudSystem.GetServerTime(buyEndTime);
            if(beginTime.CompareTo(ServerTime.CurServerTime) > 0)
            {
                return CloudDefine.CloudStatus.NotOpen;
            }else if(endTime.CompareTo(ServerTime.CurServerTime) < 0)
            {
                bool isAward = TSingleton<CloudSystem>.GetInstance().IsAwardDeliver(keyId);
                if (isAward)
                {
                    return CloudDefine.CloudStatus.SoldOut;
                }else
                {
                    return CloudDefine.CloudStatus.Passed;
                }
            }else
            {
                bool isAward = TSingleton<CloudSystem>.GetInstance().IsAwardDeliver(keyId);
                if (isAward)
                {
                    return CloudDefine.CloudStatus.SoldOut;
                }
                else
                {
                    if(hasBuyTimes >= cfgMaxBuyTimes)
                        return CloudDefine.CloudStatus.SoldOut;
                    return CloudDefine.CloudStatus.Selling;
                }
            }
        }

        public void Dispose()
        {

        }
    }
    /// <summary>
    /// Record of the player's own purchase, linked to a CloudItemInfo through keyId.
    /// </summary>
    public class CloudMineItemInfo : IDisposable
    {

        public int keyId
        {
            get;
            internal set;
        }
        public int showKey
        {
            get;
            internal set;
        }
        public int itemId
        {
            get;
            internal set;
        }
        public int buyNum
        {
            get;
            internal set;
        }
        public int buyStatus
        {
            get;
            internal set;
        }
        public void Dispose()
        {

        }
    }
    /// <summary>
    /// Server update for one entry, applied by UpdateDetailInfo.
    /// </summary>
    public class CloudDetailInfo : IDisposable
    {
        public int keyId
        {
            get;
            internal set;
        }
        public int hasBuyTimes
        {
            get;
            internal set;
        }
        public int winnerId
        {
            get;
            internal set;
        }
        public void Dispose()
        {

        }
    }
    /// <summary>
    /// Award history record held in CloudSystem.awardList.
    /// </summary>
    public class CloudAwardInfo : IDisposable
    {
        
        public int period
        {
            get;
            internal set;
        }
        public string name
        {
            get;
            internal set;
        }
        public int buyNum
        {
            get;
            internal set;
        }
        public void Dispose()
        {

        }
    }
}
