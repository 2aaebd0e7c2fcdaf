/*
 * Keeps the client's talent state per hero id in a dictionary, sends talent activate and reset
 * requests to the server, and applies the server's replies. Each request stores its hero id (and
 * talent id) in a field; the matching result handler reads that field, updates the entry, copies
 * the activated list into UserData and resets the hero id to 0, so only one pending request of
 * each kind can be matched. Every state change ends in UpdateHeroTalentState, which recomputes the
 * notifier telling whether any tracked hero could activate a talent, and then fires the
 * info-change or star-change listeners. Reset costs and stone refunds are read from a Lua state
 * loaded in the constructor, which also subscribes to chip count changes that Dispose
 * unsubscribes.
 */
namespace selneRo.GameLogic.Others.TalentSystem
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using selneRo;
    using selneRo.DataManager.Talent;
    using selneRo.GameLogic.GameHallLogic.Chip;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager;
	using selneRo.Project.Assets.Scripts.DataManager.Error;
	using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;
    using xGameUtility.Unilua;
    using xGameUtility.UniluaManager;

	/// <summary>
	/// 天赋系统
	/// </summary>
	public class TalentSystem : TSingleton<TalentSystem>, IDisposable
	{

        /// <summary>
        /// 天赋扣钱的方式
        /// </summary>
        public enum ActiveTalentCostType
        {
            /// <summary>
            /// 天赋石
            /// </summary>
            TalentStone = 0,

            /// <summary>
            /// 天赋枚片
            /// </summary>
            TalentChip,
        }

        /// <summary>
        /// Lua package loaded in the constructor and also quoted in error messages; the two names
        /// below are globals looked up in that state.
        /// </summary>
        private static string LUA_FILE_PATH = "Talent/Talent";
        private static string LUA_FUN_RESET = "ReSetAbility";
        private static string LUA_FUN_REVERTSTONE = "ReturnAbilityNum";

        /// <summary>
        /// Together with MAX_STAR_LEVEL this sets the rule in GetHeroStarLevel: five activated
        /// talents give five stars only once FiveStarsPVPTime reaches this count.
        /// </summary>
        private const int MAX_STARS_PVP_TIMES = 100;
        private const int MAX_STAR_LEVEL = 5;

        /// <summary>
        /// The server results carry only a code, so these fields tell the result handlers which
        /// hero and talent a reply belongs to; the hero ids are reset to 0 after each result.
        /// </summary>
        private int preActiveTalentHeroID = 0;
        private int preActiveTalentID = 0;
        private int preResetHeroID = 0;

        /// <summary>
        /// Multicast listeners, each invoked with the id of the hero whose talent info or star
        /// level changed.
        /// </summary>
        private UnityAction<int> mPlayerHeroTalentInfoChangeCallback;
        private UnityAction<int> mPlayerHeroStarChangeCallback;
        /// <summary>
        /// Entries are created lazily by GetTalentInfoByHeroID, by the server notifications and by
        /// UpdateHeroTalentInfoFromUserData.
        /// </summary>
        private Dictionary<int, HeroTalentInfo> mPlayerTalentInfoDic = new Dictionary<int,HeroTalentInfo>();
        /// <summary>
        /// Ids of heroes reported as added, kept without duplicates until ClearNewHeroList.
        /// </summary>
        private List<int> mNewHeroList = new List<int>();
        // 是否有武将天赋可以被激活,(不包括天赋枚片或者金币数量不足
        private TSimpleNotifier<bool> mHasCanActiveTalentNotifier = new TSimpleNotifier<bool>(false);
        /// <summary>
        /// Null when loading failed; the two Lua lookups then return their fallback values.
        /// </summary>
        private xGameLuaMgr mLuaState;
        /// <summary>
        /// Created and initialised on the first read of leagueTalentMgr.
        /// </summary>
        private LeagueTalentMgr mLeagueTalentMgr;

        #region 当前玩家天赋状态

        /// <summary>
        /// 请求玩家天赋状态
        /// </summary>
        public void RequestPlayerTalentInfo()
        {
            // No payload; the reply arrives per hero through OnServerNotifyGetPlayerTalentInfo.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(ClientProtocol.PlayerTalentInfoRequest, null);
        }

        /// <summary>
        /// Replaces the whole entry object, so a HeroTalentInfo obtained earlier for this hero no
        /// longer reflects the dictionary; non-positive ids are ignored without notifying.
        /// </summary>
        internal void OnServerNotifyGetPlayerTalentInfo(int heroId, HeroTalentInfo talentInfo)
        {
            if (heroId <= 0)
            {
                return;
            }

            if (mPlayerTalentInfoDic.ContainsKey(heroId))
            {
                mPlayerTalentInfoDic[heroId] = talentInfo;
            }
            else
            {
                mPlayerTalentInfoDic.Add(heroId, talentInfo);
            }

            _NotifyPlayerHeroTalentInfoChanged(heroId);
        }
        /// <summary>
        /// Changes only the stone total and keeps the activated list of an existing entry; an
        /// unknown hero gets a new entry carrying just that total.
        /// </summary>
        internal void OnServerNotifyUpdatePlayerTalentInfo(int heroId, int talentStoneCount)
        {
            if (heroId <= 0)
            {
                return;
            }

            if (mPlayerTalentInfoDic.ContainsKey(heroId))
            {
                mPlayerTalentInfoDic[heroId].TalentStoneTotalCount = talentStoneCount;
            }
            else
            {
                HeroTalentInfo info = new HeroTalentInfo(heroId);
                info.TalentStoneTotalCount = talentStoneCount;
                mPlayerTalentInfoDic.Add(heroId, info);
            }

            _NotifyPlayerHeroTalentInfoChanged(heroId);
        }
        #endregion

        #region 激活天赋
        /// <summary>
        /// 请求激活天赋
        /// </summary>
        /// <param name="heroId"></param>
        /// <param name="TalentId"></param>
        public void RequestActiveTalent(int heroId, int TalentId, byte costType = (byte)ActiveTalentCostType.TalentStone)
        {
            // cache request
            preActiveTalentHeroID = heroId;
            // Only the talent id and cost type go to the server; the hero id stays local for
            // OnServerNotifyActiveTalentResult.
            preActiveTalentID = TalentId;

            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(ClientProtocol.CharActiveTalentRequest, new object[] { TalentId, costType });
        }

        /// <summary>
        /// A result of 0 records the cached talent as activated, copies the list into UserData
        /// through _NotifyHeroStarChanged and then fires the info listeners; any other code shows
        /// the ErrorManager text, and a code without an entry shows nothing.
        /// </summary>
        internal void OnServerNotifyActiveTalentResult(int result)
        {
            if (result == 0)
            {
                // success
                HeroTalentInfo heroTalentInfo = GetTalentInfoByHeroID(preActiveTalentHeroID);
                if (heroTalentInfo != null)
                {
                    heroTalentInfo.AddActivedTalentID(preActiveTalentID);
                    _NotifyHeroStarChanged(preActiveTalentHeroID);
                    _NotifyPlayerHeroTalentInfoChanged(preActiveTalentHeroID);
                }
            }
            else
            {
                ErrorData errorData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);
                if (errorData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
            }

            // Reset on both paths, so a later result without a new request works on hero id 0.
            preActiveTalentHeroID = 0;
        }
        #endregion

        #region 重置天赋
        /// <summary>
        /// 请求重置英雄天赋
        /// </summary>
        /// <param name="costType"></param>
        /// <param name="heroId"></param>
        /// <param name="resetList"></param>
        public void RequestResetHeroTalent(ResetTalentCostType costType, int heroId, List<int> resetList)
        {
            // Non-positive ids send nothing and leave preResetHeroID unchanged.
            if (heroId > 0)
            {
                preResetHeroID = heroId;
                // The payload is the cost type as int, then the hero id, then the talent ids to
                // reset.
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(ClientProtocol.CharResetTalentRequest, new object[] { (int)costType, heroId, resetList });
            }
        }

        /// <summary>
        /// On success this handler does not modify the dictionary entry; _NotifyHeroStarChanged
        /// copies whatever activated list the entry currently holds into UserData.
        /// </summary>
        internal void OnServerNotifyResetHeroTalentResult(int result)
        {
            if (result == 0)
            {
                _NotifyHeroStarChanged(preResetHeroID);
            }
            else
            {
                ErrorData errorData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);
                if (errorData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
            }

            preResetHeroID = 0;
        }
        #endregion
        #region base haveTalentListChanged handler
        public void AddPlayerHeroTalentInfoChangeListener(UnityAction<int> callback)
        {
            if (mPlayerHeroTalentInfoChangeCallback == null)
            {
                mPlayerHeroTalentInfoChangeCallback = callback;
            }
            else
            {
                mPlayerHeroTalentInfoChangeCallback += callback;
            }
        }

        /// <summary>
        /// Removing the last registered callback leaves the field null, which is why the notify
        /// methods check it.
        /// </summary>
        public void RemovePlayerHeroTalentInfoChangeListener(UnityAction<int> callback)
        {
            if (mPlayerHeroTalentInfoChangeCallback != null)
            {
                mPlayerHeroTalentInfoChangeCallback -= callback;
            }
        }

        /// <summary>
        /// The notifier is recomputed before the listeners run, so they read the updated value.
        /// </summary>
        private void _NotifyPlayerHeroTalentInfoChanged(int heroId)
        {
            UpdateHeroTalentState();
            if (mPlayerHeroTalentInfoChangeCallback != null)
            {
                mPlayerHeroTalentInfoChangeCallback.Invoke(heroId);
            }
        }
        #endregion

        #region base HeroStarChanged handler
        public void AddHeroStarChangedListener(UnityAction<int> callback)
        {
            if (mPlayerHeroStarChangeCallback == null)
            {
                mPlayerHeroStarChangeCallback = callback;
            }
            else
            {
                mPlayerHeroStarChangeCallback += callback;
            }
        }

        public void RemoveHeroStarChangedListener(UnityAction<int> callback)
        {
            if (mPlayerHeroStarChangeCallback != null)
            {
                mPlayerHeroStarChangeCallback -= callback;
            }
        }
        /// <summary>
        /// The order matters: the list is written to UserData first, then the notifier is
        /// recomputed, then the listeners run, so a listener calling GetHeroStarLevel (which reads
        /// UserData) sees the new talent count; GetTalentInfoByHeroID may create the entry here.
        /// </summary>
        internal void _NotifyHeroStarChanged(int heroId)
        {
            // 将此自武将的天赋激活列表写入用户数据中
            HeroTalentInfo heroTalentInfo = GetTalentInfoByHeroID(heroId);
            if (heroTalentInfo != null)
            {
                List<int> actList = heroTalentInfo.ActivedTalentList;
                TSingleton<UserData>.GetInstance().ModifyActivedTalentListByHeroID(heroId, actList);
            }

            UpdateHeroTalentState();

            if (mPlayerHeroStarChangeCallback != null)
            {
                mPlayerHeroStarChangeCallback.Invoke(heroId);
            }
        }
        #endregion

        /// <summary>
        /// 预重置英雄天赋
        /// </summary>
        /// <param name="heroId"></param>
        public void PreResetHeroTalent(int heroId)
        {
            // Resets locally without a server call: refunds the stones the activated talents cost,
            // empties the list and notifies. Example: two talents costing 2 and 3 stones refund 5.
            // Untracked heroes or a null list change nothing.
            if (mPlayerTalentInfoDic.ContainsKey(heroId))
            {
                List<int> activedTalentList = mPlayerTalentInfoDic[heroId].ActivedTalentList;
                if (activedTalentList != null)
                {
                    int depleteStoneTotalCount = GetDepleteTalentStoneTotalStone(activedTalentList);
                    HeroTalentInfo info = GetTalentInfoByHeroID(heroId);
                    if (info != null)
                    {
                        info.RevertTalentStone(depleteStoneTotalCount);
                        info.SyncActivedList(false);        // 本地影响用户数据
                        info.ClearActivedTalentList();      // 清空天赋列表
                        // Info listeners run first; the star notification then writes the now
                        // empty list into UserData.
                        _NotifyPlayerHeroTalentInfoChanged(heroId);
                        _NotifyHeroStarChanged(heroId);
                    }
                }
            }
        }

        /// <summary>
        /// 获取武将的天赋状态（若当前的天赋状态库没有此武将的数据，则先创建状态数据）
        /// </summary>
        /// <param name="heroid"></param>
        /// <returns></returns>
        public HeroTalentInfo GetTalentInfoByHeroID(int heroid)
        {
            // An entry is created only for heroes that UserData knows; otherwise null is returned
            // and nothing is stored. Creating an entry recomputes the notifier.
            if (mPlayerTalentInfoDic.ContainsKey(heroid))
            {
                return mPlayerTalentInfoDic[heroid];
            }
            else
            {
                var charData = TSingleton<UserData>.GetInstance().GetHeroByHeroID(heroid);
                if (charData != null)
                {
                    HeroTalentInfo newInfo = new HeroTalentInfo(heroid);
                    mPlayerTalentInfoDic.Add(heroid, newInfo);
                    UpdateHeroTalentState();
                    return newInfo;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 从用户数据更新武将天赋信息
        /// </summary>
        /// <param name="heroId"></param>
        public void UpdateHeroTalentInfoFromUserData(int heroId)
        {
            // Does nothing for a hero missing from UserData. A tracked entry is re-initialised and
            // then refilled from UserData's activated list, so it mirrors UserData; an untracked
            // hero gets a fresh entry.
            var charData = TSingleton<UserData>.GetInstance().GetHeroByHeroID(heroId);
            if (charData != null)
            {
                if (mPlayerTalentInfoDic.ContainsKey(heroId))
                {
                    HeroTalentInfo info = mPlayerTalentInfoDic[heroId];
                    if (info != null)
                    {
                        info.InitHeroTalentState(heroId);
                        for (int i = 0, icount = charData.ActivedTalentList.Count; i < icount; i++)
                        {
                            info.AddActivedTalentID(charData.ActivedTalentList[i]);
                        }
                    }
                }
                else
                {
                    HeroTalentInfo info = new HeroTalentInfo(heroId);
                    mPlayerTalentInfoDic.Add(heroId, info);
                }

                UpdateHeroTalentState();
            }
        }


        /// <summary>
        /// 获取天赋列表消耗天赋石的总量
        /// </summary>
        /// <param name="activedTalentList"></param>
        /// <returns></returns>
        public int GetDepleteTalentStoneTotalStone(List<int> activedTalentList)
        {
            // Adds up the per-talent cost from TalentDataManager; a null or empty list gives 0,
            // and a repeated id is counted once for each occurrence.
            int totalCount = 0;
            if (activedTalentList != null)
            {
                for (int i = 0, icount = activedTalentList.Count; i < icount; i++)
                {
                    int costTalentStoneCount = TSingleton<TalentDataManager>.GetInstance().GetDepleteCountByTalentID(activedTalentList[i]);
                    totalCount += costTalentStoneCount;
                }
            }
            return totalCount;
        }

        /// <summary>
        /// 获取武将的星级
        /// 武将星级的定义：
        /// 0星（初始），1星，2星，3星，4星（pvp次数小于100），5星（pvp次数大于等于100）
        /// </summary>
        /// <param name="heroId"></param>
        public int GetHeroStarLevel(int heroId)
        {
            // Reads UserData rather than the dictionary. Examples: 5 talents with FiveStarsPVPTime
            // 120 give 5; 5 talents with 30 give 4; 3 talents give 3. Any count other than five is
            // returned unchanged, and an unknown hero or null list gives 0.
            int starLevel = 0;
            var charInfo = TSingleton<UserData>.GetInstance().GetHeroByHeroID(heroId);
            if (charInfo == null)
            {
                return 0;
            }
            var activedTalentList = charInfo.ActivedTalentList;
            if (activedTalentList != null)
            {
                int count = activedTalentList.Count;
                if (count == MAX_STAR_LEVEL)
                {
                    if (charInfo.FiveStarsPVPTime >= MAX_STARS_PVP_TIMES)
                    {
                        starLevel = MAX_STAR_LEVEL;
                    }
                    else
                    {
                        // 棋战次数不够，暂时只有4星
                        starLevel = MAX_STAR_LEVEL - 1;
                    }
                }
                else
                {
                    starLevel = count;
                }
            }

            return starLevel;
        }

        /// <summary>
        /// 武将是否有相应的天赋
        /// </summary>
        /// <param name="heroId"></param>
        /// <param name="talentId"></param>
        /// <returns></returns>
        public bool CheckIsActived(int heroId, int talentId)
        {
            // May create a dictionary entry as a side effect of the lookup.
            HeroTalentInfo info = GetTalentInfoByHeroID(heroId);
            if (info == null)
            {
                return false;
            }

            return info.ActivedTalentList != null && info.ActivedTalentList.Contains(talentId);
        }

        /// <summary>
        /// 武将新获得
        /// </summary>
        /// <param name="type"></param>
        /// <param name="heroId"></param>
        internal void UpdateHeroList(ServerUpDataType type, int heroId)
        {
            // Only additions are handled; other update types are ignored.
            if (type == ServerUpDataType.add)
            {
                AddNewHero(heroId);
                // 有新武将之后，从用户数据更新天赋状态
                TSingleton<TalentSystem>.GetInstance().UpdateHeroTalentInfoFromUserData(heroId);
            }
        }
        private void AddNewHero(int heroId)
        {
            if (!mNewHeroList.Contains(heroId))
            {
                mNewHeroList.Add(heroId);
            }
        }
        /// <summary>
        /// 清空新武将列表
        /// </summary>
        public void ClearNewHeroList()
        {
            mNewHeroList.Clear();
        }

        /// <summary>
        /// Starts at false and becomes true at the first entry whose couldActive is set, so an
        /// empty dictionary leaves it false.
        /// </summary>
        private void UpdateHeroTalentState()
        {
            mHasCanActiveTalentNotifier.Value = false;

            if (mPlayerTalentInfoDic != null)
            {
                foreach (HeroTalentInfo info in mPlayerTalentInfoDic.Values)
                {
                    if (info != null && info.couldActive)
                    {
                        mHasCanActiveTalentNotifier.Value = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 重置消耗的资源数量
        /// </summary>
        /// <param name="consumeType">重置方法的消耗类型</param>
        /// <param name="starLevel">星级</param>
        /// <returns></returns>
        public int ResetTalentConsume(int consumeType, int starLevel)
        {
            // Returned unchanged when no Lua state is loaded, or when reading throws before the
            // value is assigned.
            int consumeNum = 999;
            if (mLuaState == null)
            {
                return consumeNum;
            }

            try
            {
                // Pushes the global named by LUA_FUN_RESET and the two arguments, reads the
                // integer at stack slot 1, then pops one value.
                mLuaState.GetGlobal(LUA_FUN_RESET);
                mLuaState.PushInteger(consumeType);
                mLuaState.PushInteger(starLevel);
                consumeNum = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_RESET, ex));
            }

            return consumeNum;
        }

        /// <summary>
        /// 等级为starLevel返回所需要的天赋石
        /// </summary>
        /// <param name="starLevel">星级</param>
        /// <returns></returns>
        public int RevertTalentStone(int starLevel)
        {
            // Returns 0 when no Lua state is loaded or reading throws first; the stack steps
            // mirror ResetTalentConsume with one argument.
            int returnNum = 0;
            if (mLuaState == null)
            {
                return returnNum;
            }

            try
            {
                mLuaState.GetGlobal(LUA_FUN_REVERTSTONE);
                mLuaState.PushInteger(starLevel);
                returnNum = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_REVERTSTONE, ex));
            }

            return returnNum;
        }

        /// <summary>
        /// 监听货币变更事件
        /// </summary>
        /// <param name="type"></param>
        private void OnChipCountChanged(ChipType type)
        {
            // Only talent stone changes affect couldActive here, so other chip types are ignored.
            if (type == ChipType.TalentStone)
            {
                UpdateHeroTalentState();
            }
        }

        public TalentSystem()
        {
            // Subscribed for the singleton's lifetime and removed in Dispose.
            TSingleton<ChipSystem>.GetInstance().onChipCountChanged += OnChipCountChanged;

            // 缓存天赋脚本
            mLuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            // Construction goes on without Lua; ResetTalentConsume then returns 999 and
            // RevertTalentStone returns 0.
            if (mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                return;
            }
        }

        public LeagueTalentMgr leagueTalentMgr
        {
            get
            {
                if (mLeagueTalentMgr == null)
                {
                    mLeagueTalentMgr = new LeagueTalentMgr();
                    mLeagueTalentMgr.Init();
                }
                return mLeagueTalentMgr;
            }
        }

        public IList<int> NewHeroList
        {
            get
            {
                // Read-only view over the live list, so callers see later additions and clears.
                return mNewHeroList.AsReadOnly();
            }
        }
        /// <summary>
        /// 是否有武将天赋可以被激活
        /// </summary>
        public TSimpleNotifier<bool> hasCanActiveTalentNotifier
        {
            get
            {
                return mHasCanActiveTalentNotifier;
            }
        }

        /// <summary>
        /// Clears the entries, the info listeners and the notifier, unsubscribes from chip events,
        /// and disposes the league manager only if it was ever created.
        /// </summary>
        public void Dispose()
        {
            mPlayerTalentInfoDic.Clear();
            mPlayerHeroTalentInfoChangeCallback = null;
            mHasCanActiveTalentNotifier.Clear();

            TSingleton<ChipSystem>.GetInstance().onChipCountChanged -= OnChipCountChanged;
            if (mLeagueTalentMgr != null)
            {
                mLeagueTalentMgr.Dispose();
            }
        }

        /// <summary>
        /// These public methods forward to the internal server handlers; the reset variant passes
        /// on only the result code.
        /// </summary>
        public void GMTest_OnServerNotifyUpdatePlayerTalentInfo(int heroId, HeroTalentInfo info)
        {
            OnServerNotifyGetPlayerTalentInfo(heroId, info);
        }

        public void GMTest_OnServerNotifyActiveTalentResult(int result)
        {
            OnServerNotifyActiveTalentResult(result);
        }

        public void GMTest_OnServerNotifyResetHeroTalentResult(int result, int stoneId, int revert)
        {
            OnServerNotifyResetHeroTalentResult(result);
        }
    }
}
