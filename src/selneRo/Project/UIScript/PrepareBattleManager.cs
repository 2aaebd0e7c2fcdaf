/*
 * Keeps the player's saved gear setups and paged gear-ranking lists for each match mode, and sends
 * the network requests that fetch or change them. Requests go out through the NetManager
 * singleton. Replies are applied by InitPrepareBattleData, UpdataPrepareBattleData and
 * InitPrepareBattleRankData, which update the two dictionaries and then raise UI events with no
 * payload, so views read the data back through the getters. RequestPrepareBattleRankList stores
 * its reset flag in a field that InitPrepareBattleRankData reads later, so each rank reply is
 * handled by the flag of the most recent request. When a hero has no saved setup, the getters can
 * fall back to gear from the shop show-list config, and one getter expands a setup into a
 * three-column item table.
 */
using System.Collections.Generic;
using selneRo.DataManager.Item;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using System.Linq;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Holds per-mode player gear choices and paged gear ranking lists, keyed by match mode.
    /// </summary>
    public class PrepareBattleManager : TSingleton<PrepareBattleManager>,System.IDisposable
    {
        /// <summary>
        /// Saved gear setups per mode, with one entry per hero in each list. InitPrepareBattleData
        /// swaps in the caller's dictionary, and UpdataPrepareBattleData edits lists only for modes
        /// that dictionary already holds.
        /// </summary>
        Dictionary<PrepareBattleRecomendType, List<PrepareBattleRecommendEquipment>> PrepareBattleRecommentEquipments =
            new Dictionary<PrepareBattleRecomendType, List<PrepareBattleRecommendEquipment>>();
        /// <summary>
        /// Ranking pages per mode, with one PrepareBattleRankData per hero. Lists are created only
        /// by InitPrepareBattleRankData and grow as more pages arrive.
        /// </summary>
        Dictionary<PrepareBattleRecomendType, List<PrepareBattleRankData>> prepareBattleRankDatas =
            new Dictionary<PrepareBattleRecomendType, List<PrepareBattleRankData>>();
        /// <summary>
        /// Rank numbers start at 1, and each request asks for RANK_COUNT ranks: the first page is 1
        /// to 20, and once 20 rows are held the next page is 21 to 40.
        /// </summary>
        private const int START_RANK = 1;
        private const int RANK_COUNT = 20;
        /// <summary>
        /// Mode sent with rank requests, set through the PrepareBattleRecomendType property rather
        /// than taken from the request's own argument.
        /// </summary>
        private PrepareBattleRecomendType mPrepareBattleRecomendType;
        /// <summary>
        /// Written by every rank request and read when its reply arrives; true makes
        /// InitPrepareBattleRankData clear the hero's rows before adding the new ones instead of
        /// appending.
        /// </summary>
        private bool mIsReset = false;

        #region Request


        // send
        public void ReqPrepareBattleEquitmentList()
        {
            //  执行协议
            NetManager netMgr = TSingleton<NetManager>.GetInstance();
            // Asks for all saved gear setups and sends no parameters.
            netMgr.SendToSeverMainProtcol((int)NetDefine.ESeverMainProtocol.SeverMainProtocol_GetBattlePrepareEquipment, null);
        }

        // send
        public void ReqSettingPrepareBattleEquitmentList(int type, PrepareBattleRecommendEquipment bag)
        {
            //  执行协议
            NetManager netMgr = TSingleton<NetManager>.GetInstance();
            // The server expects the mode as a byte, then the hero, then exactly six slot IDs;
            // BagItems must have at least six entries.
            object[] param = new object[]{(byte)type,  bag.HeroId, bag.BagItems[0],
                bag.BagItems[1],bag.BagItems[2],bag.BagItems[3],bag.BagItems[4],bag.BagItems[5]};
            netMgr.SendToSeverMainProtcol((int)NetDefine.ESeverMainProtocol.SeverMainProtocol_SettingBattlePrepareEquipment, param);
        }

        // send
        public void RequestPrepareBattleRankList(bool bReset,PrepareBattleRecomendType _type,int heroId)
        {
            // Stored before sending so that the reply handler knows whether to replace or extend
            // the hero's rows.
            mIsReset = bReset;
            int startRank = START_RANK;
            // A reset always starts again at rank 1; otherwise the next page begins right after
            // the rows already held for this hero.
            if (mIsReset)
                startRank = START_RANK;
            else
            {
                // Throws KeyNotFoundException if no page for _type has arrived yet; only call with
                // bReset false after a first page for that mode.
                var item = prepareBattleRankDatas[_type].Find(new System.Predicate<PrepareBattleRankData>(
                    x => { if (x.HeroId == heroId) return true; else return false; }));
                // Example: with 20 rows held, startRank = 1 + 20 = 21, so ranks 21 to 40 are
                // requested. A hero with no entry yet keeps startRank 1.
                if(item != null)
                    startRank = START_RANK + item.PrepareBattleRankItemInfos.Count;
            }
            // Uses the mode stored in the PrepareBattleRecomendType property, not _type; set the
            // property before calling.
            int mapId = GetSerMapIdByMapType(mPrepareBattleRecomendType);
            NetManager netMgr = TSingleton<NetManager>.GetInstance();
            // The range is inclusive, from startRank to startRank + RANK_COUNT - 1. The mode id
            // goes out as a byte and the ranks as ints.
            object[] param = new object[] {(byte)mapId, heroId, startRank, startRank + RANK_COUNT - 1};
            netMgr.SendToHonorProtcol((int)NetDefine.EHonorProtocol.HonorProtocol_LookupRanklist, param);
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // Empties the dictionaries but keeps the instances. If InitPrepareBattleData installed
            // a caller's dictionary, that shared object is emptied as well.
            prepareBattleRankDatas.Clear();
            PrepareBattleRecommentEquipments.Clear();
        }
        #endregion

        #region 初始化
        /// <summary>
        /// Replaces the whole dictionary with the caller's instance; later updates change that same
        /// object.
        /// </summary>
        public void InitPrepareBattleData(Dictionary<PrepareBattleRecomendType, List<PrepareBattleRecommendEquipment>> item)
        {
            PrepareBattleRecommentEquipments = item;
            // The finish event carries no data; listeners must call the getters to see the new
            // setups.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_InitPrepareBattleDataFinsh, null);

        }

        /// <summary>
        /// A positive result only raises the event with no local change. Otherwise the saved gear
        /// is updated, but only for modes already present.
        /// </summary>
        public void UpdataPrepareBattleData(int result, PrepareBattleRecomendType type, PrepareBattleRecommendEquipment equipment)
        {
            if(result>0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_UpdatePrepareBattleDataFinsh, null);
            }
            else
            {
                // A mode missing from the dictionary is ignored, but the update event below is
                // still raised.
                if (PrepareBattleRecommentEquipments.ContainsKey(type))
                {
                    // Matches on HeroId, so only the first setup for that hero is changed.
                    var item = PrepareBattleRecommentEquipments[type].Find(new System.Predicate<PrepareBattleRecommendEquipment>(
                    x => { if (x.HeroId == equipment.HeroId) return true; else return false; }));
                    if(item!= null)
                    {
                        // Shares the caller's array rather than copying it.
                        item.BagItems = equipment.BagItems;
                    }
                    else
                    {
                        // The new entry copies HeroId and points at the caller's BagItems array;
                        // the equipment object itself is not stored.
                        item = new PrepareBattleRecommendEquipment();
                        item.BagItems = equipment.BagItems;
                        item.HeroId = equipment.HeroId;
                        PrepareBattleRecommentEquipments[type].Add(item);
                    }
                }
                // Both branches raise the same event, so the event alone does not tell whether
                // local data changed.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_UpdatePrepareBattleDataFinsh, null);
            }
        }

        /// <summary>
        /// Only result 0 is applied. New pages are appended to the hero's existing list; after a reset
        /// request the old data is cleared first.
        /// </summary>
        public void InitPrepareBattleRankData(int result, int _type, PrepareBattleRankData datas)
        {
            // The reply carries a server mode id, and an unknown id is filed under match3v3.
            var type = GetTypeBySerMapId(_type);
            // A non-zero result is dropped with no event raised.
            if (result == 0)
            {
                if (prepareBattleRankDatas.ContainsKey(type))
                {
                    if (datas != null)
                    {
                        // Looks for an existing entry for the same hero so that a later page
                        // extends it instead of adding a second entry.
                        PrepareBattleRankData sourceData = prepareBattleRankDatas[type].Find(new System.Predicate<PrepareBattleRankData>(
                            x => { if (x.HeroId == datas.HeroId)return true; else return false; }));
                        if (sourceData != null)
                        {
                            if(datas.PrepareBattleRankItemInfos!=null)
                            {
                                // mIsReset was set by the last request sent, not by this reply.
                                if (mIsReset)
                                    sourceData.PrepareBattleRankItemInfos.Clear();
                                // Rows are appended in arrival order, and
                                // RequestPrepareBattleRankList counts them to choose the next
                                // start rank.
                                sourceData.PrepareBattleRankItemInfos.AddRange(datas.PrepareBattleRankItemInfos);
                            }
                        }
                        else
                        {
                            // A new hero entry is kept only if its info list is not null.
                            if (datas.PrepareBattleRankItemInfos != null)
                                prepareBattleRankDatas[type].Add(datas);
                        }
                        // Raised whenever datas is non-null, even if nothing was added because its
                        // info list was null.
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_InitPrepareBattleRankDataFinsh, null);
                    }
                }
                else
                {
                    // The first entry for a new mode is stored without checking its info list,
                    // unlike the branch above.
                    if(datas !=null)
                    {
                        List<PrepareBattleRankData> _list = new List<PrepareBattleRankData>();
                        _list.Add(datas);
                        prepareBattleRankDatas.Add(type, _list);
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_InitPrepareBattleRankDataFinsh, null);
                    }
                }
            }

        }
        #endregion

        #region 数据获取

        /// <summary>
        /// Returns null when the mode has no pages yet or the hero has no entry in that mode.
        /// </summary>
        public PrepareBattleRankData GetRankDataByTypeAndId(PrepareBattleRecomendType type, int heroId)
        {
            if (prepareBattleRankDatas.ContainsKey(type))
            {
                return prepareBattleRankDatas[type].Find(new System.Predicate<PrepareBattleRankData>(
                   x => { if (x.HeroId == heroId) return true; else return false; }));
            }
            return null;
        }
        /// <summary>
        /// 玩家配置的装备
        /// </summary>
        /// <param name="type"></param>
        /// <param name="heroId"></param>
        /// <returns></returns>
        public PrepareBattleRecommendEquipment GetBattleRecommendEquipmentByTypeAndHeroId(PrepareBattleRecomendType type, int heroId)
        {
            // A mode that is not in the dictionary gives null without trying the config default.
            if (PrepareBattleRecommentEquipments.ContainsKey(type))
            {
                var item =PrepareBattleRecommentEquipments[type].Find(new System.Predicate<PrepareBattleRecommendEquipment>(
                    x => { if (x.HeroId == heroId)return true; else return false; }));
                if (item == null)
                {
                    // The config default is built again on each call, is not stored in the
                    // dictionary, and may itself be null.
                    item = getBattleRecommendEquipmentInXml(type, heroId);
                }
                return item;
            }
            else
                return null;
        }

        /// <summary>
        /// 玩家上场推荐的装备
        /// </summary>
        /// <param name="type"></param>
        /// <param name="heroId"></param>
        /// <returns></returns>
        public BattleShowListData GetPrepareBattleShowListData(PrepareBattleRecomendType type, int heroId)
        {
            // There is no config fallback here: with no saved setup for the hero this returns
            // null.
            if (PrepareBattleRecommentEquipments.ContainsKey(type))
            {
                var item = PrepareBattleRecommentEquipments[type].Find(new System.Predicate<PrepareBattleRecommendEquipment>(
                    x => { if (x.HeroId == heroId) return true; else return false; }));
                if (item == null)
                    return null;
                else
                    return PrepareBattleRecommendEquipmentToBattleShowListData(item);
            }
            else
                return null;
        }
        /// <summary>
        /// 获取装备推荐表中默认
        /// </summary>
        /// <param name="type"></param>
        /// <param name="heroId"></param>
        /// <returns></returns>
        public PrepareBattleRecommendEquipment GetDefaultBattleRecommendEquipmentByTypeAndHeroId(PrepareBattleRecomendType type, int heroId)
        {
            // Always reads the config default and ignores any saved setup.
            PrepareBattleRecommendEquipment equip = getBattleRecommendEquipmentInXml(type,heroId);
            return equip;
        }

        #region 协议发送时使用的类型
        /// <summary>
        /// Plain store with no side effects; nothing in this class resets it, so it keeps the last
        /// mode set.
        /// </summary>
        public PrepareBattleRecomendType PrepareBattleRecomendType
        {
            set
            {
                mPrepareBattleRecomendType = value;
            }
            get
            {
                return mPrepareBattleRecomendType;
            }
        }

        /// <summary>
        /// Server mode ids 0 to 4. Unknown types map to 0; keep this in step with
        /// GetTypeBySerMapId.
        /// </summary>
        public int GetSerMapIdByMapType(PrepareBattleRecomendType type)
        {
            int id = 0;
            // Separate ifs rather than else-ifs, but each type matches at most one. Example:
            // match5v5Pro gives 4, and none gives 0.
            if (type == PrepareBattleRecomendType.match3v3)
                id = 0;
            if (type == PrepareBattleRecomendType.match5v5)
                id = 1;
            if (type == PrepareBattleRecomendType.est)
                id = 2;
            if (type == PrepareBattleRecomendType.match3v3Pro)
                id = 3;
            if (type == PrepareBattleRecomendType.match5v5Pro)
                id = 4;
            return id;
        }
        public PrepareBattleRecomendType GetTypeBySerMapId(int id)
        {
            // Unknown ids fall back to match3v3.
            PrepareBattleRecomendType type = PrepareBattleRecomendType.match3v3;
            // Inverse of GetSerMapIdByMapType for ids 0 to 4; for example, id 2 gives est.
            if (id == 0)
                type = PrepareBattleRecomendType.match3v3;
            if (id == 1)
                type = PrepareBattleRecomendType.match5v5;
            if (id == 2)
                type = PrepareBattleRecomendType.est;
            if (id == 3)
                type = PrepareBattleRecomendType.match3v3Pro;
            if (id == 4)
                type = PrepareBattleRecomendType.match5v5Pro;

            return type;
        }

        /// <summary>
        /// Maps a map id to a mode; unmatched ids give none.
        /// </summary>
        public PrepareBattleRecomendType GetTypeByMapId(int id)
        {
            // Starts at none, so any map that is not one of the five battle map types returns
            // none. GetTypeBySerMapId, by contrast, never returns none.
            PrepareBattleRecomendType type = PrepareBattleRecomendType.none;
           
            if (id == (int)selneRo.Project.Assets.Scripts.DataManager.MapPlayerType.Battle3V3_1)
                type = PrepareBattleRecomendType.match3v3;
            if (id == (int)selneRo.Project.Assets.Scripts.DataManager.MapPlayerType.Battle5V5_1)
                type = PrepareBattleRecomendType.match5v5;
            if (id == (int)selneRo.Project.Assets.Scripts.DataManager.MapPlayerType.EST)
                type = PrepareBattleRecomendType.est;
            if (id == (int)selneRo.Project.Assets.Scripts.DataManager.MapPlayerType.Battle3V3_Pro)
                type = PrepareBattleRecomendType.match3v3Pro;
            if (id == (int)selneRo.Project.Assets.Scripts.DataManager.MapPlayerType.Battle5V5_Pro)
                type = PrepareBattleRecomendType.match5v5Pro;
            return type;
        }
        #endregion

        public List<PrepareBattleRecomendType> GetKeyList()
        {
            // A null here can only come from InitPrepareBattleData being given null. ToList
            // returns a new copy, so changing it does not affect the dictionary.
            if (PrepareBattleRecommentEquipments == null)
                return null;
             var keys = PrepareBattleRecommentEquipments.Keys.ToList();
            return keys;
        }


        #endregion

        #region privateFunction

        /// <summary>
        /// Builds a three-column table (rows 1, 2 and 3) from the bag items, their components, and
        /// the components of row-2 items. Short columns are padded with 0.
        /// </summary>
        BattleShowListData PrepareBattleRecommendEquipmentToBattleShowListData(PrepareBattleRecommendEquipment equipment)
        {
            //  队伍背包评价->将该背包的相关物品装备选择出来
            //  脚+胸+头
            BattleShowListData battleItemShowDataTmp = new BattleShowListData();
            // Leg, Brest and head collect item ids for shop rows 1, 2 and 3. head2 stays empty and
            // is passed to ResetData as it is.
            List<int> Leg = new List<int>();
            List<int> Brest = new List<int>();
            List<int> head = new List<int>();
            List<int> head2 = new List<int>();

            List<List<int>> allList = new List<List<int>>();
            //  背包数 
            int nBagCount = equipment.BagItems.Count();
            ShopItemCombinationData combinItem;
            // The shop list gives each item's row. Without it no table can be built, so the method
            // returns null.
            List<ShopItemData> allItems = BattleShopItemDataMgr.GetInstance().GetList(false);
            if (allItems == null)
                return null;
            // 添加Level1
            for (int i = 0; i < nBagCount; ++i)
            {
                // Step one: each bag item's recipe components are sorted into columns by their
                // shop row, with duplicates skipped.
                combinItem = ShopItemCombinationDataMgr.GetInstance().GetDateByID(equipment.BagItems[i]);
                if (combinItem != null)
                {
                    int combinCount = combinItem.CombinItems.Count;
                    for (int j = 0; j < combinCount; j++)
                    {
                        int combinItemId = combinItem.CombinItems[j];
                        // Components missing from the shop list are skipped, as in the later loops.
                        var shopItem = allItems.Find(new System.Predicate<ShopItemData>(
                           x => { if (x.ID == combinItemId) return true; else return false; }));
                        if (shopItem == null)
                            continue;
                        int row = shopItem.Row;
                        if (row == 1 && Leg.Contains(combinItemId) == false)
                            Leg.Add(combinItemId);
                        if (row == 2 && Brest.Contains(combinItemId) == false)
                            Brest.Add(combinItemId);
                        if (row == 3 && head.Contains(combinItemId) == false)
                            head.Add(combinItemId);
                    }
                }
            }
            //  Brest
            for (int i = 0; i < Brest.Count; i++)
            {
                // Step two: the loop checks Brest.Count on every pass, so row-2 components added
                // during this loop are also expanded.
                combinItem = ShopItemCombinationDataMgr.GetInstance().GetDateByID(Brest[i]);
                if (combinItem != null)
                {
                    int combinCount = combinItem.CombinItems.Count;

                    for (int j = 0; j < combinCount; j++)
                    {

                        int combinItemId = combinItem.CombinItems[j];
                        var item = allItems.Find(new System.Predicate<ShopItemData>(x => x.ID == combinItemId));
                        if (item == null)
                            continue;
                        int row = item.Row;
                        if (row == 1 && Leg.Contains(combinItemId) == false)
                            Leg.Add(combinItemId);
                        if (row == 2 && Brest.Contains(combinItemId) == false)
                            Brest.Add(combinItemId);
                        if (row == 3 && head.Contains(combinItemId) == false)
                            head.Add(combinItemId);
                    }
                }
            }
            //  最后组合
            for (int i = 0; i < nBagCount; i++)
            {
                // Step three: the bag items themselves go at the end of their column, after their
                // components.
                int equipid = equipment.BagItems[i];
                var item = allItems.Find(new System.Predicate<ShopItemData>(x => x.ID == equipid));
                if (item == null)
                    continue;
                int row = item.Row;
                if (row == 1 && Leg.Contains(equipid) == false)
                    Leg.Add(equipid);
                if (row == 2 && Brest.Contains(equipid) == false)
                    Brest.Add(equipid);
                // Row-3 bag items are added without a duplicate check, so a repeated item appears
                // twice.
                if (row == 3)
                    head.Add(equipid);
            }

            int legCount = Leg.Count;
            // Counts the row-2 (Brest) column.
            int brestCount = Brest.Count;
            int headCount = head.Count;
            // The table has as many rows as the longest column. Example: Leg 3, Brest 2 and head 1
            // give three rows [L0,B0,H0], [L1,B1,0] and [L2,0,0].
            int maxRow = System.Math.Max(legCount, brestCount);
            maxRow = System.Math.Max(maxRow, headCount);

            for (int i = 0; i < maxRow; i++)
            {
                List<int> curTable = new List<int>();
                if (legCount > i)
                {
                    curTable.Add(Leg[i]);
                }
                else
                    curTable.Add(0);
                if (brestCount > i)
                    curTable.Add(Brest[i]);
                else
                    curTable.Add(0);
                if (headCount > i)
                    curTable.Add(head[i]);
                else
                    curTable.Add(0);

                allList.Add(curTable);
            }
            // ResetData gets the empty head2 list and the built rows.
            battleItemShowDataTmp.ResetData(head2, allList);

            return battleItemShowDataTmp;
        }

        bool listIsContainsItem(List<int> list,int id)
        {
            if (list.Contains(id))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取xml中默认配置的推荐装备
        /// </summary>
        /// <param name="type"></param>
        /// <param name="heroId"></param>
        /// <returns></returns>
        private PrepareBattleRecommendEquipment getBattleRecommendEquipmentInXml(PrepareBattleRecomendType type, int heroId)
        {
            // Takes the last entry of each config line as the slot item. More than six lines
            // throws IndexOutOfRange.
            PrepareBattleRecommendEquipment  bag= new PrepareBattleRecommendEquipment();
            // Looks up the recommended-item show list for this hero, using the mode's enum value
            // cast to int as the map key.
            BattleShowListData _battleItemShowData = TSingleton<BattleShopShowListMgr>.GetInstance().
              GetMapBattleShowList((int)type).GetShowListData(ShopItemData.ShopItemClass.ShopItemClass_Recommond, heroId);
            if (_battleItemShowData == null)
                return null;
            for (int i = 0; i < _battleItemShowData.LineCount; i++)
            {
                // Example: a line [101, 205, 310] puts 310 into slot i. Slots past LineCount keep
                // their initial values.
                bag.BagItems[i] = _battleItemShowData[i][_battleItemShowData[i].Count - 1];
            }
            bag.HeroId = heroId;

            return bag;
        }


        #endregion
    }
}
