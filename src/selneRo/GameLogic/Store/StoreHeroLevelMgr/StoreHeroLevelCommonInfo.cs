/*
 * Keeps per-hero store levels reported by the server, reads costs, the level cap, the show list
 * and an enable flag through a Lua state, and feeds a display object with current and max
 * attribute values for the selected hero. StoreHeroLevelDisplayInfo holds two value tables keyed
 * by attribute type and raises its change callbacks only when a stored value actually changes. The
 * manager's constructor loads the script, parses the show list, then builds the display object
 * from that list. Selecting a hero or receiving a server level change moves the level notifier,
 * and _UpdateLevel copies table values for that level and for the max level into the display
 * object. Level-up requests are checked locally against the cap and the player's balance before
 * they are sent.
 */
using System.Collections.Generic;
using xGameUtility;
using System;
using UnityEngine.Events;
using static xGameData.Charactor.CharactorDataDefine;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Store.StoreHeroLevelMgr;

namespace selneRo.GameLogic.Store.StoreHeroLevelMgr
{
    /// <summary>
    /// Holds one current and one max value per attribute type given at construction; the type set
    /// is fixed after _Init, since both Modify methods ignore any type not already present.
    /// </summary>
    public class StoreHeroLevelDisplayInfo : System.IDisposable
    {
        protected StoreHeroLevelDisplayInfo()
        {
        }

        /// <summary>
        /// initList must not hold a type twice, because Dictionary.Add in _Init throws on a
        /// duplicate key; every listed type starts at 0 in both tables.
        /// </summary>
        public StoreHeroLevelDisplayInfo(List<EACTORDATA> initList)
        {
            _Init(initList);
        }

        public void Dispose()
        {
            m_dicAttribtes.Clear();
            m_dicMaxAttributes.Clear();
            m_acAttChange = null;
            m_acMaxAttChange = null;
        }

        /// <summary>
        /// -1 marks a type outside the construction list; listed types read 0 until they are first
        /// modified.
        /// </summary>
        public int GetValue(EACTORDATA type)
        {
            int iValue = -1;
            if (m_dicAttribtes.TryGetValue(type, out iValue))
            {
                return iValue;
            }
            return -1;
        }

        public int GetMaxValue(EACTORDATA type)
        {
            int iValue = -1;
            if (m_dicMaxAttributes.TryGetValue(type, out iValue))
            {
                return iValue;
            }
            return -1;
        }

        /// <summary>
        /// Listeners are chained with Delegate.Combine and run in the order added; adding the same
        /// listener twice makes it run twice per change, and Remove then takes out one copy.
        /// </summary>
        public void AddAttributeChangeListener(UnityAction<EACTORDATA, int> listener)
        {
            if (m_acAttChange == null)
            {
                m_acAttChange = listener;
            }
            else
            {
                m_acAttChange = (UnityAction<EACTORDATA, int>)System.Delegate.Combine(m_acAttChange, listener);
            }
        }

        public void RemoveAttributeChangeListener(UnityAction<EACTORDATA, int> listener)
        {
            if (m_acAttChange != null)
            {
                m_acAttChange = (UnityAction<EACTORDATA, int>)System.Delegate.Remove(m_acAttChange, listener);
            }
        }

        public void AddMaxAttributeChangeListener(UnityAction<EACTORDATA, int> listener)
        {
            if (m_acMaxAttChange == null)
            {
                m_acMaxAttChange = listener;
            }
            else
            {
                m_acMaxAttChange = (UnityAction<EACTORDATA, int>)System.Delegate.Combine(m_acMaxAttChange, listener);
            }
        }

        public void RemoveMaxAttributeChangeListener(UnityAction<EACTORDATA, int> listener)
        {
            if (m_acMaxAttChange != null)
            {
                m_acMaxAttChange = (UnityAction<EACTORDATA, int>)System.Delegate.Remove(m_acMaxAttChange, listener);
            }
        }

        /// <summary>
        /// Ignores types not in the table and values equal to the stored one, so listeners hear
        /// only real changes; e.g. setting 5 over 5 fires nothing, while 6 over 5 stores 6 and
        /// calls each listener with (type, 6).
        /// </summary>
        internal void ModifyCurrentAttributeValue(EACTORDATA type, int value)
        {
            if (!m_dicAttribtes.ContainsKey(type))
            {
                return;
            }

            if (m_dicAttribtes[type] == value)
            {
                return;
            }

            m_dicAttribtes[type] = value;
            if (m_acAttChange != null)
            {
                // Each entry of the invocation list is called in turn with the new value.
                var calls = m_acAttChange.GetInvocationList();
                if (calls != null)
                {
                    foreach (var call in calls)
                    {
                        ((UnityAction<EACTORDATA, int>)call)(type, value);
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as ModifyCurrentAttributeValue, applied to the max table and its own listener
        /// chain.
        /// </summary>
        internal void ModifyMaxAttributeValue(EACTORDATA type, int value)
        {
            if (!m_dicMaxAttributes.ContainsKey(type))
            {
                return;
            }

            if (m_dicMaxAttributes[type] == value)
            {
                return;
            }

            m_dicMaxAttributes[type] = value;
            if (m_acMaxAttChange != null)
            {
                var calls = m_acMaxAttChange.GetInvocationList();
                if (calls != null)
                {
                    foreach (var call in calls)
                    {
                        ((UnityAction<EACTORDATA, int>)call)(type, value);
                    }
                }
            }
        }

        /// <summary>
        /// Both tables get a 0 entry per listed type; only the current table is cleared first.
        /// </summary>
        void _Init(List<EACTORDATA> initList)
        {
            m_dicAttribtes.Clear();
            for (int i = 0; i < initList.Count; ++i)
            {
                m_dicAttribtes.Add(initList[i], 0);
                m_dicMaxAttributes.Add(initList[i], 0);
            }
        }

        /// <summary>
        /// Listener chains for current and max changes; each is null while nothing is registered.
        /// </summary>
        UnityAction<EACTORDATA, int> m_acAttChange;
        UnityAction<EACTORDATA, int> m_acMaxAttChange;
        Dictionary<EACTORDATA, int> m_dicAttribtes = new Dictionary<EACTORDATA, int>();
        Dictionary<EACTORDATA, int> m_dicMaxAttributes = new Dictionary<EACTORDATA, int>();
    }

    /// <summary>
    /// Singleton that owns the per-hero levels, the selected-hero and level notifiers, the Lua
    /// state and the display object fed from them.
    /// </summary>
    public class StoreHeroLevelInfoManager : TSingleton<StoreHeroLevelInfoManager>, System.IDisposable
    {
        private static string LUA_CALLBACK_FUN = "GetShowList";
        private static string LUA_FILE_PATH = "Store/StoreHeroLevel";
        private static string LUA_MAX_COUNT_FUN = "GetMaxLevel";
        private static string LUA_ENABLE_FUN = "GetEnable";
        private static string LUA_COST_FUN = "GetCost";
        private static string LUA_GET_HERO_STONE_ID = "GetHeroStoneID";
        /// <summary>
        /// Replaced in the constructor by the value read from the script; GetHeroStoneCount matches
        /// prop IDs against it.
        /// </summary>
        private static int HERO_LEVEL_STONE_ID = 99998;
        /// <summary>
        /// Clears the owned tables and drops every listener on both notifiers; m_info is disposed
        /// first, so it must have been created by the constructor.
        /// </summary>
        public void Dispose()
        {
            m_info.Dispose();
            m_listShowInfoList.Clear();
            _heroPowerAttrList.Clear();
            m_iCurLevel.RemoveAllListener();
            m_iCurHeroID.RemoveAllListener();
        }

        /// <summary>
        /// The power list and notifier listeners are set up before the script is read, and m_info
        /// is created last from the parsed show list. If the script package is not found, the
        /// constructor returns before any read and before m_info is created.
        /// </summary>
        public StoreHeroLevelInfoManager()
        {
            TSingleton<DataManager.Stroe.HeroLevelAttributeData.StoreHeroLevelDataManager>.GetInstance();
            InitPowerAttribute();
            m_iCurLevel.AddListener(_OnLevelChanged);
            m_iCurHeroID.AddListener(_OnHeroIDChanged);

            m_luaState = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (m_luaState == null)
            {
                DevDebug.LogError(string.Format("加载商城英雄升级脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                return;
            }

            // Each read sits in its own try block, so a failure logs and leaves that field at its
            // default (30 for the max level) while the later reads still run.
            try
            {
                m_luaState.GetGlobal(LUA_MAX_COUNT_FUN);
                m_iMaxLevel = m_luaState.ToInteger(1);
                m_luaState.Pop(1);
            }
            catch (System.Exception ex)
            {
                DevDebug.LogError(string.Format("回调商城英雄升级脚本函数 {0} lua 失败 {1}", LUA_MAX_COUNT_FUN, ex));
            }

            try
            {
                m_luaState.GetGlobal(LUA_GET_HERO_STONE_ID);
                HERO_LEVEL_STONE_ID = m_luaState.ToInteger(1);
                m_luaState.Pop(1);
            }
            catch (System.Exception ex)
            {
                DevDebug.LogError(string.Format("回调商城英雄升级脚本函数 {0} 失败 {1}", LUA_GET_HERO_STONE_ID, ex));
            }


            try
            {
                m_luaState.GetGlobal(LUA_CALLBACK_FUN);
                string strValue = m_luaState.ToString(1);
                if (strValue != null)
                {
                    if (strValue != string.Empty)
                    {
                        // The show list is a '|'-separated string of attribute type numbers; e.g.
                        // "3|7" yields types 3 and 7. If an entry fails int.Parse, entries before
                        // it stay in the list, the rest are dropped, and the jump to the catch
                        // skips Pop.
                        string[] strs = strValue.Split('|');
                        m_listShowInfoList.Clear();
                        for (int i = 0; i < strs.Length; ++i)
                        {
                            EACTORDATA type = (EACTORDATA)(int.Parse(strs[i]));
                            m_listShowInfoList.Add(type);
                        }
                    }
                }
                m_luaState.Pop(1);
            }
            catch (System.Exception ex)
            {
                DevDebug.LogError(string.Format("回调商城英雄升级脚本函数 {0} lua 失败 {1}", LUA_CALLBACK_FUN, ex));
            }
            // Created even when the show list is empty, in which case GetValue returns -1 for
            // every type.
            m_info = new StoreHeroLevelDisplayInfo(m_listShowInfoList);
        }

        void _OnLevelChanged(int cur, int last)
        {
            _UpdateLevel(cur);
        }

        void _OnHeroIDChanged(int cur, int last)
        {
            _ChangeHeroID(cur);
        }

        /// <summary>
        /// Refreshes display values for the selected hero: current values come from the table row
        /// at iLevel, max values from the row at m_iMaxLevel. A type with no row, or no entry in
        /// that row, keeps its previous display value.
        /// </summary>
        void _UpdateLevel(int iLevel)
        {
            //更新当前的属性
            DataManager.Stroe.HeroLevelAttributeData.StoreHeroLevel levelAttrs = TSingleton<DataManager.Stroe.HeroLevelAttributeData.StoreHeroLevelDataManager>.GetInstance().GetAttributeListByLevel(m_iCurHeroID.Value, iLevel);
            if (levelAttrs != null)
            {
                for (int i = 0; i < m_listShowInfoList.Count; ++i)
                {
                    DataManager.Stroe.HeroLevelAttributeData.StoreHeroAttributeData data = levelAttrs.GetAttributeByType(m_listShowInfoList[i]);
                    if (data != null)
                    {
                        m_info.ModifyCurrentAttributeValue(m_listShowInfoList[i], data.AttributeValue);
                    }
                }
            }
            //更新最大的属性
            // ps ： 策划需求修改为，最大属性只是以最大等级作为显示，并不实际对角色进行任何属性加成修改（现阶段非技能属性可以通过数据加成方式，技能部分属性，现在也做成因子显示）
            for (int i = 0; i < m_listShowInfoList.Count; ++i)
            {
                DataManager.Stroe.HeroLevelAttributeData.StoreHeroLevel levelMaxAttrs = TSingleton<DataManager.Stroe.HeroLevelAttributeData.StoreHeroLevelDataManager>.GetInstance().GetAttributeListByLevel(m_iCurHeroID.Value, m_iMaxLevel);
                if (levelMaxAttrs != null)
                {
                    DataManager.Stroe.HeroLevelAttributeData.StoreHeroAttributeData data = levelMaxAttrs.GetAttributeByType(m_listShowInfoList[i]);
                    if (data != null)
                    {
                        m_info.ModifyMaxAttributeValue(m_listShowInfoList[i], data.AttributeValue);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for a hero with no reported level; otherwise the level notifier is set to
        /// that hero's stored level and the display is also refreshed explicitly.
        /// </summary>
        void _ChangeHeroID(int iHeroID)
        {
            if (!m_dicHeroLevels.ContainsKey(iHeroID))
            {
                return;
            }

            m_iCurLevel.Value = m_dicHeroLevels[iHeroID];
            //更新当前等级
            _UpdateLevel(m_iCurLevel.Value);
        }

        /// <summary>
        /// Returns false for an unknown hero without a message, and with a UI message when the next
        /// level would pass MaxLevel or the chosen currency balance is below cost; e.g. level 30
        /// with MaxLevel 30 gives next level 31, which is refused. Money types other than the two
        /// checked pass without a balance check.
        /// </summary>
        bool _CheckCanLevelUp(int iHeroID, StoreMoneyType moneyType)
        {
            if (!m_dicHeroLevels.ContainsKey(iHeroID))
            {
                return false;
            }

            int iCurLevel = m_dicHeroLevels[iHeroID];
            int iNextLevel = iCurLevel + 1;
            if (iNextLevel > MaxLevel)
            {
                TSingleton<GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, "已达到等级上限");
                return false;
            }

            // Both costs stay at 5 if the script read throws.
            int costMoney = 5;
            int costStone = 5;
            try
            {
                m_luaState.GetGlobal(LUA_COST_FUN);
                m_luaState.PushInteger(iHeroID);
                m_luaState.PushInteger(iNextLevel);
                costMoney = m_luaState.ToInteger(1);
                costStone = m_luaState.ToInteger(2);
                m_luaState.Pop(2);
            }
            catch (System.Exception ex)
            {
                DevDebug.LogError(string.Format("回调商城英雄升级脚本函数 {0}  失败 {1}", LUA_COST_FUN, ex));
            }

            //消耗额外道具判定，根据可能升级所消耗的额外道具转化来判定
            if (moneyType == StoreMoneyType.StoreMoney_Money)
            {
                int iOwnedMoney = 0;
                TSingleton<Project.Assets.Scripts.DataManager.UserData>.GetInstance().GetUserProperty(Project.Assets.Scripts.DataManager.UserData.USERDATETYPE.CHAR_CREDIT, out iOwnedMoney);
                if (iOwnedMoney < costMoney)
                {
                    TSingleton<GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, GameLogic.UILogic.UIStringHelper.GetUIStringInfo(553));
                    return false;
                }
            }
            else if (moneyType == StoreMoneyType.StoreMoney_HeroStone)
            {
                int iOwnedStone = GetHeroStoneCount();
                if (iOwnedStone < costStone)
                {
                    TSingleton<GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, "英雄石不足");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The request is sent only after the local check passes; the stored level changes only in
        /// OnServerNotifyHeroLevelUp.
        /// </summary>
        public void RequestLevelUp(StoreMoneyType moneyType, int iHeroID)
        {
            if (!_CheckCanLevelUp(iHeroID, moneyType))
            {
                return;
            }
            // The payload is the money type as a byte followed by the hero ID as an int.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(49, new object[2]
            {
                (byte)moneyType,
                (int)iHeroID
            });
        }

        /// <summary>
        /// Returns 0 for a hero with no reported level.
        /// </summary>
        public int GetHeroLevel(int iHeroID)
        {
            if (!m_dicHeroLevels.ContainsKey(iHeroID))
            {
                return 0;
            }

            return m_dicHeroLevels[iHeroID];
        }

        public void GMNotifyHeroLevelUp(int iHeroID, int iLevel)
        {
        }

        /// <summary>
        /// Gives the cost of the next level for the currently selected hero, not for an arbitrary
        /// one. Returns 0 if the script read throws, and any type other than StoreMoney_Money gets
        /// the stone cost.
        /// </summary>
        public int GetCost(StoreMoneyType moneyType)
        {
            int iMoneyCost = 0;
            int iStoneCost = 0;
            try
            {
                m_luaState.GetGlobal(LUA_COST_FUN);
                m_luaState.PushInteger(m_iCurHeroID.Value);
                m_luaState.PushInteger(m_iCurLevel.Value + 1);  //当前等级+1是为下一等级销耗
                iMoneyCost = m_luaState.ToInteger(1);
                iStoneCost = m_luaState.ToInteger(2);

                m_luaState.Pop(2);
            }
            catch (System.Exception ex)
            {
                DevDebug.LogError(string.Format("回调商城英雄升级脚本函数 {0}  失败 {1}", LUA_COST_FUN, ex));
                return 0;
            }

            if (moneyType == StoreMoneyType.StoreMoney_Money)
            {
                return iMoneyCost;
            }
            else
            {
                return iStoneCost;
            }
        }

        /// <summary>
        /// Sums Count over every depot prop whose ID equals HERO_LEVEL_STONE_ID; e.g. two stacks of
        /// 3 and 4 give 7, and no match gives 0.
        /// </summary>
        public int GetHeroStoneCount()
        {
            Project.Assets.Scripts.GameLogic.PlayerDepot.PlayerDepot instance = TSingleton<Project.Assets.Scripts.GameLogic.PlayerDepot.PlayerDepot>.GetInstance();
            System.Collections.IEnumerator iter = instance.GetPropItemByFun((AbstractProp prop) => { return prop.ID == HERO_LEVEL_STONE_ID; });
            int iCount = 0;
            while (iter.MoveNext())
            {
                iCount += (iter.Current as AbstractProp).Count;
            }
            return iCount;
        }


        #region 英雄等级属性加持相关

        Dictionary<EACTORDATA, int> _heroLevelAttr = new Dictionary<EACTORDATA, int>();
        /// <summary>
        /// Returns a new dictionary of table values for the hero's stored level, one entry per type
        /// that has a value; nothing stored here or in the display object changes. An unknown hero
        /// is looked up at level 0, and a missing row gives an empty dictionary.
        /// </summary>
        public Dictionary<EACTORDATA, int> ModifyHeroLevelAttribute(int heroId, IList<EACTORDATA> typeList)
        {
            Dictionary<EACTORDATA, int> retDic = new Dictionary<EACTORDATA, int>();

            int iLevel = GetHeroLevel(heroId);
            DataManager.Stroe.HeroLevelAttributeData.StoreHeroLevel levelAttrs = TSingleton<DataManager.Stroe.HeroLevelAttributeData.StoreHeroLevelDataManager>.GetInstance().GetAttributeListByLevel(heroId, iLevel);
            if (levelAttrs != null)
            {
                int count = typeList.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        var type = typeList[i];
                        var attr = levelAttrs.GetAttributeByType(type);
                        if (attr != null)
                        {
                            int iValue = attr.AttributeValue;
                            if (retDic.ContainsKey(type))
                            {
                                if (retDic[type] == iValue)
                                {
                                    continue;
                                }
                                retDic[type] = iValue;
                            }
                            else
                            {
                                retDic.Add(type, iValue);
                            }
                        }
                    }
                }
            }

            return retDic;
        }

        /// <summary>
        /// Fills the fixed type list used by GetBattleAttrTypes and GetHeroBattlePower; it runs
        /// once from the constructor, and each further call would append the same types again.
        /// </summary>
        private void InitPowerAttribute()
        {
            EACTORDATA type = (EACTORDATA)2105;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2103;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2205;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2203;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2303;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2306;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2401;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2411;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2421;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2431;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2441;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2451;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2461;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2471;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2481;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2491;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2501;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2511;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2521;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2524;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2531;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2534;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2571;
            _heroPowerAttrList.Add(type);
            type = (EACTORDATA)2572;
            _heroPowerAttrList.Add(type);
        }

        /// <summary>
        /// 获取属性固化 - 英雄强度相关类型
        /// </summary>
        /// <returns></returns>
        public IList<EACTORDATA> GetBattleAttrTypes
        {
            // Read-only view over the live list rather than a copy.
            get { return this._heroPowerAttrList.AsReadOnly(); }
        }

        List<EACTORDATA> _heroPowerAttrList = new List<EACTORDATA>();

        #endregion 英雄等级属性加持相关

        public IList<EACTORDATA> DisplayTypes
        {
            get
            {
                // Read-only view of the show list parsed in the constructor.
                return m_listShowInfoList.AsReadOnly();
            }
        }

        /// <summary>
        /// 获取英雄战力数据
        /// </summary>
        /// <param name="heroId">英雄ID</param>
        /// <returns></returns>
        public int GetHeroBattlePower(int heroId)
        {
            // Sums power over every type in _heroPowerAttrList: each type's level value is
            // converted by GetAttributePowerValue and added. The per-level dictionary from
            // ModifyHeroLevelAttribute is kept in _heroLevelAttr after the call.
            int ret = 0;

            this._heroLevelAttr = ModifyHeroLevelAttribute(heroId, _heroPowerAttrList);

            int attrVal = 0;
            int count = this._heroPowerAttrList.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // On a miss, TryGetValue resets attrVal to 0, so a type absent from the row
                    // contributes the power of value 0.
                    this._heroLevelAttr.TryGetValue(_heroPowerAttrList[i], out attrVal);

                    int singleVal = Project.Assets.Scripts.Prop.GamePropHelper.Instance.GetAttributePowerValue((int)_heroPowerAttrList[i], attrVal);

                    ret += singleVal;
                }
            }

            return ret;
        }

        public int MaxLevel
        {
            get
            {
                return m_iMaxLevel;
            }
        }

        public StoreHeroLevelDisplayInfo GetDisplayInfo
        {
            get
            {
                return m_info;
            }
        }

        /// <summary>
        /// Caches the result per (combatMode, irealCombatMode) pair and reads the script only when
        /// the pair differs from the last one; the first call with (0, 0) matches the initial
        /// fields and returns false without a read. The pair is stored before the read, so after a
        /// failed read the same pair keeps returning the earlier m_bEnable.
        /// </summary>
        public bool IsEnableLevelModify(int combatMode, int irealCombatMode)
        {
            if (m_icurCombatMode == combatMode && m_icurRealCombatMode == irealCombatMode)
            {
                return m_bEnable;
            }

            m_icurCombatMode = combatMode;
            m_icurRealCombatMode = irealCombatMode;
            try
            {
                m_luaState.GetGlobal(LUA_ENABLE_FUN);
                m_luaState.PushInteger(combatMode);
                m_luaState.PushInteger(irealCombatMode);
                m_bEnable = m_luaState.ToBoolean(1);
                m_luaState.Pop(1);
                return m_bEnable;
            }
            catch (System.Exception ex)
            {
                DevDebug.LogError(string.Format("回调商城英雄升级脚本函数 {0} lua 失败 {1}", LUA_ENABLE_FUN, ex));
            }
            return false;
        }

        public void AddHeroIDChangeListener(UnityAction<int, int> listener)
        {
            m_iCurHeroID.AddListener(listener);
        }

        public void RemoveHeroIDChangeListener(UnityAction<int, int> listener)
        {
            m_iCurHeroID.RemoveListener(listener);
        }

        public void AddLevelChangeListener(UnityAction<int, int> listener)
        {
            m_iCurLevel.AddListener(listener);
        }

        public void RemoveLevelChangeListener(UnityAction<int, int> listener)
        {
            m_iCurLevel.RemoveListener(listener);
        }

        /// <summary>
        /// Only heroes with a reported level can be selected; m_iCurHeroID is the notifier
        /// _OnHeroIDChanged listens on.
        /// </summary>
        public bool ChangeSelectHeroID(int iHeroID)
        {
            if (!m_dicHeroLevels.ContainsKey(iHeroID))
            {
                return false;
            }
            m_iCurHeroID.Value = iHeroID;

            return true;
        }

        /// <summary>
        /// Callbacks receive (heroID, level) after each server notification, in the order added.
        /// </summary>
        public void AddHeroLevelUpCallback(UnityAction<int, int> callback)
        {
            if (m_acHeroLevelUpCallback == null)
            {
                m_acHeroLevelUpCallback = callback;
            }
            else
            {
                m_acHeroLevelUpCallback = (UnityAction<int, int>)System.Delegate.Combine(m_acHeroLevelUpCallback, callback);
            }
        }

        public void RemoveHeroLevelUpCallback(UnityAction<int, int> callback)
        {
            if (m_acHeroLevelUpCallback != null)
            {
                m_acHeroLevelUpCallback = (UnityAction<int, int>)System.Delegate.Remove(m_acHeroLevelUpCallback, callback);
            }
        }

        /// <summary>
        /// A hero seen for the first time is only recorded; the level notifier moves only for an
        /// already known hero that is currently selected. Callbacks run after the table update for
        /// new and known heroes alike, even when the level did not change.
        /// </summary>
        internal void OnServerNotifyHeroLevelUp(int iHeroID, int iLevel)
        {
            if (!m_dicHeroLevels.ContainsKey(iHeroID))
            {
                m_dicHeroLevels.Add(iHeroID, iLevel);
            }
            else
            {
                m_dicHeroLevels[iHeroID] = iLevel;
                if (iHeroID == m_iCurHeroID.Value)
                {
                    m_iCurLevel.Value = iLevel;
                }
            }

            if (m_acHeroLevelUpCallback != null)
            {
                var calls = m_acHeroLevelUpCallback.GetInvocationList();
                if (calls != null)
                {
                    foreach (var call in calls)
                    {
                        ((UnityAction<int, int>)call)(iHeroID, iLevel);
                    }
                }
            }
        }

        /// <summary>
        /// Selected hero starts at 0 and level at 1; m_dicHeroLevels is filled only by
        /// OnServerNotifyHeroLevelUp, so no hero can be selected before the first notification.
        /// </summary>
        TSimpleNotifier<int> m_iCurHeroID = new TSimpleNotifier<int>(0);
        TSimpleNotifier<int> m_iCurLevel = new TSimpleNotifier<int>(1);
        Dictionary<int, int> m_dicHeroLevels = new Dictionary<int, int>();
        /// <summary>
        /// Default cap, replaced by the script's value in the constructor.
        /// </summary>
        int m_iMaxLevel = 30;
        List<EACTORDATA> m_listShowInfoList = new List<EACTORDATA>();
        StoreHeroLevelDisplayInfo m_info;
        UnityAction<int, int> m_acHeroLevelUpCallback;

        xGameUtility.Unilua.xGameLuaMgr m_luaState;
        /// <summary>
        /// Last combat mode pair passed to IsEnableLevelModify, together with its cached result.
        /// </summary>
        int m_icurCombatMode;
        int m_icurRealCombatMode;
        bool m_bEnable;
    }
}
