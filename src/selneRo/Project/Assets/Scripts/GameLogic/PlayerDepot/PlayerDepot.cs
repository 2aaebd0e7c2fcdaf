/*
 * Keeps the player's depot item list in step with server messages and answers queries over it,
 * alongside two small holders for items placed in the strengthening and washing panels.
 * PlayerDepot builds each depot item by cloning a BattlePropManager template, stamping the
 * server's instance fields onto it and registering it with UserData. An update can also take an
 * item off a hero's equipment slot and move it into the depot. StrengthenBag keeps a fixed array
 * of instance IDs, with -1 marking an empty slot, and WashBag holds one instance ID plus any
 * pending new attributes. PlayerDepot's "unused" queries check both bags, so an item placed in
 * either panel drops out of those results until it is taken out there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Strengthen;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using selneRo.GameLogic.UILogic;
using StoreEquipType = selneRo.Project.Assets.Scripts.Prop.GameProp.PropSubClass_StroeEquip;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot
{
    /// <summary>
    /// Singleton that owns the depot item list. Only the two server handlers below and Dispose
    /// change m_listItems, and every public getter reads it directly or through GetPropItemByFun.
    /// </summary>
    public class PlayerDepot : TSingleton<PlayerDepot>, IDisposable
    {
        /// <summary>
        /// Filter predicates used by GetPropItemByFun and GetUnusedPropItemByFun; returning true
        /// keeps the item.
        /// </summary>
        public delegate bool TGetPropItemByFun(AbstractProp arg0);

        public delegate bool TGetUnusedPropItemByFun(AbstractProp arg0);

        /// <summary>
        /// Items in arrival order; _AddItem skips any prop whose InstanceID is already present.
        /// </summary>
        private List<AbstractProp> m_listItems = new List<AbstractProp>();

        public int Count
        {
            get
            {
                return m_listItems.Count;
            }
        }

        [DatapoolData_Attribute(eDPDataIndex.BAG_NORMAL_INIT_INFO)]
        internal void OnNetInit(List<DepotPropInfo> initParam)
        {
            // Full resync: the old entries are dropped first, so a null or empty payload leaves
            // the depot empty.
            m_listItems.Clear();
            if (initParam == null)
            {
                return;
            }

            for (int i = 0; i < initParam.Count; ++i)
            {
                // Server entries carry only an item ID and instance state, and the static data
                // comes from the template. Unknown IDs are skipped without error.
                AbstractProp _tempData = BattlePropManager.GetInstance().GetData(initParam[i].iItemID);
                if (_tempData == null)
                {
                    continue;
                }
                // The clone keeps the instance fields set below off the shared template; a null
                // clone is skipped as well.
                AbstractProp _deepCopyData = _tempData.Clone();
                if (_deepCopyData == null)
                {
                    continue;
                }
                lock (m_listItems)
                {
                    _deepCopyData.TimeLimited = initParam[i].iRemainTime;
                    _deepCopyData.InstanceID = initParam[i].InstaceID;
                    _deepCopyData.StrengthenLevel = initParam[i].iStrengthLevel;
                    _deepCopyData.CurStrengthenExp = initParam[i].iCurrentExp;
                    _deepCopyData.Count = initParam[i].iCount;
                    // Depot items are tagged with the character's ID and the Depot bag type;
                    // OnNetUpdate reads BagType to tell when an item is arriving from another bag.
                    _deepCopyData.BagId = UserData.GetInstance().charId;
                    _deepCopyData.BagType = (int)BagItemType.Depot;

                    // Only props that carry extra attributes take the server's attribute list; the
                    // others ignore it.
                    ExtraAttrEquipableProp extrEquipProp = _deepCopyData as ExtraAttrEquipableProp;
                    if (extrEquipProp != null)
                    {
                        extrEquipProp.UpdateExtraAttribute(initParam[i].extraAttrList);
                    }
                    _AddItem(_deepCopyData);
                    // UserData is notified even when _AddItem skipped the prop because its
                    // InstanceID was already present.
                    UserData.GetInstance().OnServerNotifyUpdateItemList(_deepCopyData);
                }
            }
        }

        //更新仓库的物品
        [DatapoolData_Attribute(eDPDataIndex.BAG_NORMAL_INFO)]
        internal void OnNetUpdate(DepotPropInfo info)
        {
            // The lookup goes through UserData's item finder rather than m_listItems, so the item
            // it finds may carry a BagType other than Depot; that case is handled below.
            IEnumerator ie = UserData.GetInstance().FinderItemByFun(
                item => item.InstanceID == info.InstaceID);
            // Only the first match is used.
            AbstractProp depotItem = null;
            if (ie.MoveNext())
            {
                depotItem = ie.Current as AbstractProp;
            }

            // 当前道具存在的情况
            if (depotItem != null)
            {
                //1 操作是删除
                if (info.bDelete == true)
                {
                    // _RemoveItem acts only if the depot list holds this InstanceID; otherwise the
                    // delete changes nothing here.
                    _RemoveItem(depotItem);
                    return;
                }

                //2 更新这个物品的信息
                depotItem.StrengthenLevel = info.iStrengthLevel;
                depotItem.CurStrengthenExp = info.iCurrentExp;
                depotItem.TimeLimited = info.iRemainTime;
                depotItem.Count = info.iCount;
                
                ExtraAttrEquipableProp extrEquipProp = depotItem as ExtraAttrEquipableProp;
                if (extrEquipProp != null)
                {
                    extrEquipProp.UpdateExtraAttribute(info.extraAttrList);
                }

                // An item already tagged Depot needs nothing more; any other BagType is retagged
                // into the depot below.
                if (depotItem.BagType != (int)BagItemType.Depot)
                {
                    // 如果是在英雄的身上，要执行一次移除操作
                    if (depotItem.BagType == (int)BagItemType.Hero)
                    {
                        // While BagType is Hero, BagId holds the owning hero's instance ID. It is
                        // read here before being overwritten below.
                        int backHostId = depotItem.BagId;
                        IEnumerator ie_0 = UserData.GetInstance().FinderHeroByFun(
                            hero => hero.hero_instance_id == backHostId);
                        if (ie_0.MoveNext())
                        {
                            CharHeroData temData = ie_0.Current as CharHeroData;
                            // The equipment slot is matched by reference to this exact prop
                            // object, not by InstanceID; only the first matching slot is cleared.
                            IEnumerator ie_1 = temData.mEquipDepot.FindSlotByFun(
                                delegate(PlayerBagSlot slot)
                                {
                                    return slot.PropItem == depotItem;
                                }
                                );
                            if (ie_1.MoveNext())
                            {
                                DepotItemSlot itemSlot = ie_1.Current as DepotItemSlot;
                                itemSlot.DeleteProp();
                            }
                        }
                    }
                    depotItem.BagType = (int)BagItemType.Depot;
                    depotItem.BagId = UserData.GetInstance().charId;
                    m_listItems.Add(depotItem);
                    // UserData is notified only on this retagging path; a plain in-place update of
                    // an item already in the depot sends no notification.
                    UserData.GetInstance().OnServerNotifyUpdateItemList(depotItem);
                }
            }
            else
            {
                // A delete for an item that the finder did not find is ignored.
                if (info.bDelete == true)
                {
                    return;
                }
                // Unknown item IDs are dropped; otherwise a fresh instance is built the same way
                // as in OnNetInit.
                AbstractProp tempPropData = BattlePropManager.GetInstance().GetData(info.iItemID);
                if (tempPropData == null)
                {
                    return;
                }
                AbstractProp deepCopyData = tempPropData.Clone();
                deepCopyData.InstanceID = info.InstaceID;
                deepCopyData.StrengthenLevel = info.iStrengthLevel;
                deepCopyData.CurStrengthenExp = info.iCurrentExp;
                deepCopyData.TimeLimited = info.iRemainTime;
                deepCopyData.Count = info.iCount;
                deepCopyData.BagId = UserData.GetInstance().charId;
                deepCopyData.BagType = (int)BagItemType.Depot;

                ExtraAttrEquipableProp extraProp = deepCopyData as ExtraAttrEquipableProp;
                if (extraProp != null)
                {
                    extraProp.UpdateExtraAttribute(info.extraAttrList);
                }
                _AddItem(deepCopyData);
                UserData.GetInstance().OnServerNotifyUpdateItemList(deepCopyData);
            }
        }

        /// <summary>
        /// Each held prop's Dispose runs before the list is cleared; OnNetInit can refill the list
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < m_listItems.Count; ++i)
            {
                m_listItems[i].Dispose();
            }

            m_listItems.Clear();
        }

        /// <summary>
        /// Returns a read-only view, not a copy: later adds and removes show through it, and
        /// callers can't change the list.
        /// </summary>
        public IList<AbstractProp> GetPropItems()
        {
            return m_listItems.AsReadOnly();
        }

        /// <summary>
        /// The iterator body runs lazily, so even the null check happens on the first MoveNext. It
        /// walks the live list by index, so changes to m_listItems between MoveNext calls shift
        /// which items are visited.
        /// </summary>
        public IEnumerator GetPropItemByFun(TGetPropItemByFun fun)
        {
            if (fun == null)
            {
                yield break;
            }

            for (int iIndex = 0; iIndex < m_listItems.Count; ++iIndex)
            {
                if (fun(m_listItems[iIndex]) == true)
                {
                    yield return m_listItems[iIndex];
                }
            }
        }

        /// <summary>
        /// The categories split items by ClassType. Equipment is StoreEquipment, Prop is Prop or
        /// Box, and Other is everything else, so each item falls in exactly one; any other
        /// DepotItemType value yields an empty list.
        /// </summary>
        public IList<AbstractProp> GetItemTypeList(DepotItemType type)
        {
            List<AbstractProp> _retList = new List<AbstractProp>();
            IEnumerator _findIt = GetPropItemByFun(
            prop =>
            {
                switch (type)
                {
                    case DepotItemType.Equipment:
                        return prop.ClassType == PropClassType.StoreEquipment;
                    case DepotItemType.Prop:
                        return prop.ClassType == PropClassType.Prop ||
                               prop.ClassType == PropClassType.Box;
                    case DepotItemType.Other:
                        return
                            prop.ClassType != PropClassType.StoreEquipment &&
                            prop.ClassType != PropClassType.Prop &&
                            prop.ClassType != PropClassType.Box;
                    default:
                        return false;
                }
            }
            );
            // Draining the lazy iterator into a fresh list makes the result a snapshot, unlike the
            // view that GetPropItems returns.
            while (_findIt.MoveNext())
            {
                AbstractProp temp = _findIt.Current as AbstractProp;
                _retList.Add(temp);
            }
            return _retList.AsReadOnly();
        }

        public AbstractProp GetPropItemByInstanceID(int iInstanceID)
        {
            // Returns the first match, or null when no depot item has this InstanceID.
            return m_listItems.Find(item => item.InstanceID == iInstanceID);
        }

        /// <summary>
        /// An item counts as unused when its InstanceID is in neither StrengthenBag nor WashBag,
        /// and each call returns a new list. Example: depot IDs 5, 7 and 9 with 7 in a
        /// strengthening slot give 5 and 9.
        /// </summary>
        public List<AbstractProp> GetUnusedPropItems()
        {
            List<AbstractProp> tempList = new List<AbstractProp>();
            IEnumerator ie = GetPropItemByFun(
                prop =>
                {
                    if (StrengthenBag.Instance.ContainsItem(prop.InstanceID))
                    {
                        return false;
                    }
                    if (WashBag.Instance.ContainsItem(prop.InstanceID))
                    {
                        return false;
                    }
                    return true;
                });
            while (ie.MoveNext())
            {
                AbstractProp temp = ie.Current as AbstractProp;
                tempList.Add(temp);
            }
            return tempList;
        }

        /// <summary>
        /// GetUnusedPropItems runs on the first MoveNext, not at call time. Bag changes made before
        /// enumeration starts are seen; later ones are not.
        /// </summary>
        public IEnumerator GetUnusedPropItemByFun(TGetUnusedPropItemByFun fun)
        {
            if (fun == null)
            {
                yield break;
            }
            List<AbstractProp> tempList = GetUnusedPropItems();
            for (int i = 0; i < tempList.Count; ++i)
            {
                if (fun(tempList[i]) == true)
                {
                    yield return tempList[i];
                }
            }
        }

        /// <summary>
        /// Returns null both when the ID isn't in the depot and when either bag holds it.
        /// </summary>
        public AbstractProp GetUnusedPropByInstanceID(int iInstanceID)
        {
            List<AbstractProp> propItems = GetUnusedPropItems();
            return propItems.Find(item => item.InstanceID == iInstanceID);
        }

        //获得所有护符


        public IList<AbstractProp> GetAmuletPropList()
        {
            // An amulet is a StoreEquipment item whose SubClass equals the Amulet store-equip
            // subtype; items of other classes are never checked for SubClass.
            List<AbstractProp> amulets = new List<AbstractProp>();
            for (int i = 0; i < m_listItems.Count; ++i)
            {
                // 大类型是装备
                if (m_listItems[i].ClassType == PropClassType.StoreEquipment)
                {
                    // 子类型是护符
                    if (m_listItems[i].SubClass == (int)StoreEquipType.Amulet)
                    {
                        amulets.Add(m_listItems[i]);
                    }
                }
            }
            return amulets.AsReadOnly();
        }

        /// <summary>
        /// Sums Count over every depot stack with item ID 99999, so split stacks add up: stacks of
        /// 5 and 3 give 8, and no such stack gives 0.
        /// </summary>
        public int GetWashStoneCount()
        {
            int ret = 0;
            IEnumerator ie = GetPropItemByFun(
                prop =>
                {
                    if (prop.ID == 99999)
                    {
                        return true;
                    }
                    return false;
                });
            while (ie.MoveNext())
            {
                AbstractProp prop = ie.Current as AbstractProp;
                ret += prop.Count;
            }

            return ret;
        }

        //出售物品
        public void SellDepotItem(List<int> itemList)
        {
            // A null list sends nothing, but an empty list is still sent.
            if (null == itemList)
            {
                return;
            }

            // The whole list goes as the single protocol argument; the depot list itself isn't
            // changed here.
            NetManager.GetInstance().SendToSeverMainProtcol((int)NetType.NET_C2G_PACKAGE_SELL_ITEM, new object[] { itemList });

        }
        /// <summary>
        /// Null props and props whose InstanceID is already present are skipped silently, which
        /// keeps InstanceID unique among entries added this way.
        /// </summary>
        private void _AddItem(AbstractProp prop)
        {
            if (prop == null)
            {
                return;
            }

            if (m_listItems.FindIndex(item => item.InstanceID == prop.InstanceID) != -1)
            {
                return;
            }
            lock (m_listItems)
            {
                m_listItems.Add(prop);
            }
        }

        private void _RemoveItem(AbstractProp prop)
        {
            // Presence is tested by InstanceID, while List.Remove below matches the prop with
            // Equals.
            if (m_listItems.FindIndex(delegate(AbstractProp item) { return item.InstanceID == prop.InstanceID; }) == -1)
            {
                return;
            }

            lock (m_listItems)
            {
                m_listItems.Remove(prop);
            }
        }
    }

    /// <summary>
    /// 这个类进行强化栏的原子操作
    /// 所有强化栏相关的操作 都通过这个类的接口进行操做
    /// </summary>
    public class StrengthenBag : IDisposable
    {
        /// <summary>
        /// Fixed slot count that sizes both arrays below.
        /// </summary>
        public const int maxCount = 13;

        /// <summary>
        /// Created on first access to Instance; the public constructor also allows separate
        /// instances with their own slots.
        /// </summary>
        private static StrengthenBag _instance;

        public static StrengthenBag Instance
        {
            get
            {
                if (_instance == null) _instance = new StrengthenBag();
                return _instance;
            }
        }
        static StrengthenBag() { }
        /// <summary>
        /// Every slot starts at -1, the empty marker that ContainsItem and AddOneItem rely on.
        /// </summary>
        public StrengthenBag()
        {
            for (int i = 0; i < _strengthenList.Length; ++i)
            {
                _strengthenList[i] = -1;
            }
        }

        private int[] _strengthenList = new int[maxCount];
        /// <summary>
        /// Scratch array handed out by ItemsReadOnly.
        /// </summary>
        private int[] _buffer = new int[maxCount];
        /// <summary>
        /// Each read copies the slots into the same shared buffer and returns it. A caller's array
        /// is overwritten by the next read, and writing to it never changes the real slots.
        /// </summary>
        public int[] ItemsReadOnly
        {
            get
            {
                _strengthenList.CopyTo(_buffer, 0);
                return _buffer;
            }
        }

        /// <summary>
        /// Returns true when the ID already sits in a slot or has just been placed. Returns false
        /// for a non-positive ID not already in a slot, when the slot-0 item has hit a level cap,
        /// or when all 13 slots are taken.
        /// </summary>
        public bool AddOneItem(int instanceId)
        {
            for (int i = 0; i < _strengthenList.Length; ++i)
            {
                // 若是已经有一个了 那么就不会进行重复装载
                if (_strengthenList[i] == instanceId)
                {
                    return true;
                }
            }



            if (instanceId <= 0)
            {
                return false;
            }

            // 检查强化内容是否满足

            if (_strengthenList[0] > 0)
            {
                // The cap checks look only at the item in slot 0, and only when that slot holds a
                // positive ID; either failure raises a UI notice and leaves the slots unchanged.
                int m_temp = _strengthenList[0];
                if (this._IsReachMaxLevel(m_temp))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, "当前装备已强化至满级");
                    return false;
                }

                // This runs after the absolute-max check, so an item at both caps shows only the
                // max-level notice.
                if (this._IsReachLimitLevel(m_temp) == true)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, "召唤师等级不够,无法继续强化");
                    return false;
                }
            }


            // The ID goes into the lowest empty slot, and holes left by RemoveOneItem are reused
            // first, so slot 0 can receive a new item once its occupant is removed.
            for (int i = 0; i < _strengthenList.Length; ++i)
            {
                if (_strengthenList[i] < 0)
                {
                    _strengthenList[i] = instanceId;
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// 这个函数在初始化的时候 会用到
        /// </summary>
        /// <param name="instanceId"></param>
        public void RemoveOneItem(int instanceId)
        {
            // Clears only the first slot holding the ID; an absent ID changes nothing.
            for (int i = 0; i < _strengthenList.Length; ++i)
            {
                if (_strengthenList[i] == instanceId)
                {
                    _strengthenList[i] = -1;
                    break;
                }
            }
        }

        //一键取出
        public void MoveAllOut()
        {
            // Resets every slot to -1; nobody else, the server included, is told here.
            for (int i = 0; i < _strengthenList.Length; ++i)
            {
                _strengthenList[i] = -1;
            }
        }

        public bool ContainsItem(int instanceId)
        {
            for (int i = 0; i < _strengthenList.Length; ++i)
            {
                // Only positive slot values are compared, so -1 or 0 is never reported as
                // contained.
                if (_strengthenList[i] > 0)
                {
                    if (_strengthenList[i] == instanceId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// 判断物品是否可以通过强化达到最大等级
        /// 检查强化内容是否满足 是否已经达到了封印上限
        /// </summary>
        /// <param name="itemInstanceId">物品实例Id</param>
        /// <returns></returns>
        private bool _IsReachLimitLevel(int itemInstanceId)
        {

            // Returns false when UserData finds no item with this ID. Otherwise StrengthenManager
            // turns the item's StrengthenLevel and Quality into an absolute level, and
            // GamePropHelper turns the character's charGodPower and the Quality into a cap. It
            // returns true when the level is at or above the cap, e.g. absolute 30 against cap 30.
            AbstractProp prop = null;
            IEnumerator ie = UserData.GetInstance().FinderItemByFun(
                item => item.InstanceID == itemInstanceId);
            if (ie.MoveNext() == true)
            {
                prop = ie.Current as AbstractProp;
                //获取当前装备绝对等级（开启第二阶强化需求表达：召唤师域值强化 + 装备绝对强化等级 > 召唤师可强化上限）
                int myeqAbleStrengLv = StrengthenManager.GetInstance().GetAbsoluteLevel(prop.StrengthenLevel, prop.Quality);
                //获取召唤师可强化上限
                int myMaxStrengLvLimite = GamePropHelper.Instance.GetPropLimitStrengthenLevel(UserData.GetInstance().charGodPower, prop.Quality);
                //如果装备绝对等级超出召唤师可强化上限，则返回true
                if (myeqAbleStrengLv >= myMaxStrengLvLimite)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }


            return false;
        }

        /// <summary>
        /// 当前装备可强化到了最大等级
        /// </summary>
        /// <param name="itemInstanceId"></param>
        /// <returns></returns>
        private bool _IsReachMaxLevel(int itemInstanceId)
        {

            // Same lookup and absolute level as _IsReachLimitLevel, but compared with the
            // quality's maximum strengthen level, which doesn't depend on the character; an
            // unknown ID again gives false.
            AbstractProp prop = null;
            IEnumerator ie = UserData.GetInstance().FinderItemByFun(
                item => item.InstanceID == itemInstanceId);
            if (ie.MoveNext() == true)
            {
                prop = ie.Current as AbstractProp;
                //获取当前装备绝对等级（开启第二阶强化需求表达：召唤师域值强化 + 装备绝对强化等级 > 召唤师可强化上限）
                int myeqAbleStrengLv = StrengthenManager.GetInstance().GetAbsoluteLevel(prop.StrengthenLevel, prop.Quality);
                //获取装备可强化的最大等级
                int myMaxStrengLvLimite = GamePropHelper.Instance.GetPropMaxStrengthenLevel(prop.Quality);
                //如果装备绝对等级达到最大强化等级，则返回true
                if (myeqAbleStrengLv >= myMaxStrengLvLimite)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }


            return false;
        }
    }
    /// <summary>
    /// 这个类进行洗练栏的原子操作
    /// 所有洗练栏相关的操作 都通过这个类的接口进行操做
    /// </summary>
    public class WashBag : IDisposable
    {

        /// <summary>
        /// Lazily created singleton, in the same way as StrengthenBag.Instance.
        /// </summary>
        private static WashBag _instance;

        // 洗练中的物品
        private int _washItemInstanceID = -1;

        ///  洗练的脚本接口
        private static string LUA_FILE_PATH = "PVECost";

        ///  洗练开销
        private static string LUA_WASH_COST_FUN = "GETUSEDNUMBER";

        /// <summary>
        /// Loaded on first LuaState access and kept. It stays null if loading fails, so each later
        /// access tries the load again.
        /// </summary>
        private xGameLuaMgr m_luaState = null;

        //洗练出来的新属性
        private List<EquipExtraAttibute> _newAttrList = new List<EquipExtraAttibute>();

        //提供 洗练栏 单例模式对外接口  

        public static WashBag Instance
        {
            get
            {
                if (_instance == null) _instance = new WashBag();
                return _instance;
            }
        }

        /// <summary>
        /// -1 when the bag is empty; otherwise the positive ID stored by AddItem.
        /// </summary>
        public int WashItemInstanceID
        {
            get { return _washItemInstanceID; }
        }

        public xGameLuaMgr LuaState
        {
            get
            {
                if (this.m_luaState == null)
                {
                    m_luaState = UniluaManager.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
                    if (m_luaState == null)
                    {
                        DevDebug.LogError(string.Format("加载Lua脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                    }
                }
                return m_luaState;
            }
        }

        /// <summary>
        /// 已经出来选择装备  根据选择的装备增加到洗练背包里
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public bool AddItem(int instanceId)
        {
            // Only positive IDs are accepted. Placing an item replaces any current one through
            // ClearBag, which may first notify the server.
            if (instanceId <= 0)
            {
                return false;
            }

            if (_washItemInstanceID > 0)
            {
                ClearBag();
            }

            _washItemInstanceID = instanceId;

            return true;
        }

        public void ClearBag()
        {
            // The server gets the held ID with operation value 3 only when new attributes are
            // pending, and the list is then emptied; the held ID is reset either way.
            if (_newAttrList.Count > 0)
            {
                NetManager.GetInstance().SendToSeverMainProtcol((int)NetType.NET_C2G_UPDATE_WASH_INFO, new object[] { _washItemInstanceID, 3 });
                ClearNewAttributeList();
            }
            _washItemInstanceID = -1;
        }

        public bool ContainsItem(int instanceId)
        {
            // The held ID is compared only while positive, so non-positive IDs never match.
            if (_washItemInstanceID > 0)
            {
                if (_washItemInstanceID == instanceId)
                {
                    return true;
                }
            }
            return false;
        }

        // 从洗练栏获取新属性
        public IList<EquipExtraAttibute> GetNewAttributeList()
        {
            // Read-only view over the live list, so changes from UpdateNewAttributeList and
            // ClearNewAttributeList show through it.
            return _newAttrList.AsReadOnly();
        }

        //更新洗练栏内的新属性
        public void UpdateNewAttributeList(List<EquipExtraAttibute> newAttrList)
        {
            // Null leaves the current attributes untouched; any other list, even an empty one,
            // replaces them. The element references are copied, not the list.
            if (newAttrList == null)
            {
                return;
            }
            _newAttrList.Clear();

            for (int i = 0; i < newAttrList.Count; ++i)
            {
                _newAttrList.Add(newAttrList[i]);
            }
        }

        public void ClearNewAttributeList()
        {
            _newAttrList.Clear();
        }

        public int GetWashCost(int quality, WashOperationType washType)
        {
            // Only Wash and Senior_Wash have a cost; other operation types return 0 without
            // touching Lua.
            if (washType != WashOperationType.Wash && washType != WashOperationType.Senior_Wash)
            {
                return 0;
            }
            int washNum = 0;
            try
            {
                // The global named by LUA_WASH_COST_FUN is pushed, then quality and the operation
                // type as integers. The integer at stack index 1 is read as the cost, and then one
                // value is popped.
                this.LuaState.GetGlobal(LUA_WASH_COST_FUN);
                this.LuaState.PushInteger(quality);
                this.LuaState.PushInteger((int)washType);
                washNum = this.LuaState.ToInteger(1);
                this.LuaState.Pop(1);
            }
            catch (Exception e)
            {
                // Any exception, including the one from a null LuaState after a failed load, is
                // logged and treated as zero cost.
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", LUA_WASH_COST_FUN, e));
                return 0;
            }
            return washNum;
        }


        public void Dispose()
        {
        }
    }
}
