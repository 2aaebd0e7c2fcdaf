/*
 * Supplies data for challenging a searched opponent. The singleton loads a Lua script when it is
 * built and calls it for the reward at a given fighting capacity and for the map and mode to
 * start. RequestChallengeList asks the rank server for an opponent, and the reply replaces the
 * player list with zero or one entry, then pushes a read-only view to list listeners.
 * RequestChallengePlayer reads map info from Lua, fixes the local team and map mode, and asks the
 * combat server to start. Search and challenge costs live in notifiers with their own two-int
 * callbacks.
 */
using System;
using System.Collections.Generic;

using xGameUtility.UniluaManager;
using xGameUtility;
using UnityEngine.Events;
using xGameUtility.Unilua;

namespace selneRo.GameLogic.Others.ChallengeSystem
{
    public class ChallengePlayerInfo
    {
        /// <summary>
        /// The name defaults to an empty string rather than null, even before a server reply fills
        /// it.
        /// </summary>
        public string PlayerName = String.Empty;
        public int PlayerFightCapacity;
        public int PlayerLevel;
        public int RewardAmulet;
        public int RewardCoin;
        public int PlayerIcon;
    }
    public class ChallengeSystem : TSingleton<ChallengeSystem>, IDisposable
    {
        /// <summary>
        /// Script package path given to the Lua manager; it is also quoted in error logs.
        /// </summary>
        private static string LUA_FILE_PATH = @"Challenge/Challenge";
        private static string LUA_CALLBACK_FUN = @"GetReward";
        private static string LUA_MAP_FUN = @"GetMapInfo";

        /// <summary>
        /// Null when the script failed to load; the Lua helpers then return zeros without touching
        /// the stack.
        /// </summary>
        private xGameLuaMgr m_luaState;

        /// <summary>
        /// Multicast delegate of list listeners; it is null when none are registered.
        /// </summary>
        private UnityAction<IList<ChallengePlayerInfo>> m_listChangedCallback;

        private List<ChallengePlayerInfo> m_listPlayerInfo = new List<ChallengePlayerInfo>();

        private TSimpleNotifier<int> m_iSearchCost = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<int> m_iChallengeCost = new TSimpleNotifier<int>(0);

        

        public ChallengeSystem()
        {
            m_luaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (m_luaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                // On load failure the constructor returns before the cost assignments, but both
                // notifiers were already created with 0.
                return;
            }

            // These setters go through the notifiers, but no listener can be attached before the
            // singleton exists.
            SearchCost = 0;
            ChallengeCost = 0;
        }

        #region [property]
        /// <summary>
        /// The private setter writes into the notifier, which holds the search-cost callbacks.
        /// </summary>
        public int SearchCost
        {
            get { return m_iSearchCost.Value; }
            private set { m_iSearchCost.Value = value; }
        }

        public int ChallengeCost
        {
            get { return m_iChallengeCost.Value; }
            private set { m_iChallengeCost.Value = value; }
        }
        #endregion

        #region [interface function]

        #region [dispose function]
        public void Dispose()
        {
            // The Lua state is kept, so rewards and map info can still be read after Dispose.
            m_listChangedCallback = null;
            m_listPlayerInfo.Clear();
            m_iSearchCost.RemoveAllListener();
            m_iChallengeCost.RemoveAllListener();
        }
        #endregion

        #region [callback function]
        public void AddListChangedCallback(UnityAction<IList<ChallengePlayerInfo>> callBack)
        {
            // Adding the same callback twice registers it twice, and each Remove takes off one
            // copy.
            if (m_listChangedCallback == null)
            {
                m_listChangedCallback = callBack;
            }
            else
            {
                m_listChangedCallback += callBack;
            }
        }

        public void RemoveListChangedCallback(UnityAction<IList<ChallengePlayerInfo>> callBack)
        {
            // Removing the last callback leaves the field null, which the list notice checks
            // before invoking.
            if (m_listChangedCallback != null)
            {
                m_listChangedCallback -= callBack;
            }
        }

        /// <summary>
        /// Cost callbacks are held by the notifiers, not by the list delegate, and Dispose removes
        /// them all at once.
        /// </summary>
        public void AddSearchCostChangedCallback(UnityAction<int, int> callback)
        {
            m_iSearchCost.AddListener(callback);
        }


        public void RemoveSearchCostChangedCallback(UnityAction<int,int> callback)
        {
            m_iSearchCost.RemoveListener(callback);
        }

        public void AddChallengeCostChangedCallback(UnityAction<int, int> callback)
        {
            m_iChallengeCost.AddListener(callback);
        }


        public void RemoveChallengeCostChangedCallback(UnityAction<int, int> callback)
        {
            m_iChallengeCost.RemoveListener(callback);
        }
        #endregion

        #region [data interface]
        public void RequestChallengeList()
        {
            // Only sends the request; the result arrives through OnServerNotifyChallengeList.
            selneRo.Project.Assets.Scripts.RemoteScript.NetManager.GetInstance().SendToServerRankProtcol((short)RemoteModel.ProtoCmdEnum.CMD_REQ_RANK_EXPLORE);
        }

        public void RequestChallengePlayer()
        {
            int mapID = 0;
            int model = 0;
            // Map and mode stay 0 when Lua is unavailable or the call throws.
            _GetMapInfo(out mapID, out model);

            selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager.GetInstance().PlayerTeamID = 1;//调用此借口都是我方红队不会改变

            selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().MapMode = selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.VersusAI;//对战ai活动模式
            // The mode is narrowed to a byte for the protocol, so values above 255 wrap in the
            // default unchecked context.
            selneRo.Project.Assets.Scripts.RemoteScript.NetManager.GetInstance().SendToServerReqCombatProtcol((short)RemoteModel.ProtoCmdEnum.CMD_START_COMBAT, new object[] { mapID, (byte)model });
           
        }

        /// <summary>
        /// Both outputs are 0 when the Lua state is missing or the call fails.
        /// </summary>
        public void GetReward(int iFightCapacity, out int iAmulet,out int iCoin)
        {
            _GetReward(iFightCapacity, out iAmulet, out iCoin);
        }

        public IList<ChallengePlayerInfo> ChallengePlayerList
        {
            get
            {
                // AsReadOnly wraps the live list, so callers see later replacements but cannot
                // modify it.
                return m_listPlayerInfo.AsReadOnly();
            }
        }
        #endregion

        #region [server notify function]
        /// <summary>
        /// Both costs are replaced together, and each setter goes through its own notifier.
        /// </summary>
        internal void OnServerNotifyChanllengeCost(int searchCost,int challengeCost)
        {
            SearchCost = searchCost;
            ChallengeCost = challengeCost;
        }

        internal void OnServerNotifyChallengeList(bool bSearchSuccess, int iLevel, int iPower, int Exp, int Coin,byte HeadID,
            string strName)
        {
            // The list is cleared first, so a failed search leaves it empty and listeners are
            // still notified with the empty view.
            m_listPlayerInfo.Clear();
            if (bSearchSuccess == true)
            {
                ChallengePlayerInfo ret = new ChallengePlayerInfo();

                ret.PlayerIcon = HeadID;
                ret.PlayerFightCapacity = iPower;
                ret.PlayerLevel = iLevel;
                ret.PlayerName = strName;
                // The server's Exp argument fills RewardAmulet, and Coin fills RewardCoin.
                ret.RewardAmulet = Exp;
                ret.RewardCoin = Coin;

                m_listPlayerInfo.Add(ret);
            }

            if (m_listChangedCallback != null)
            {
                m_listChangedCallback(m_listPlayerInfo.AsReadOnly());
            }
        }
        #endregion
        #endregion

        #region [private function]

        #region [invoke lua]
        private void _GetReward(int iFightCapacity, out int iAmulet, out int iCoin)
        {
            // Outputs are assigned first, as out parameters require, so every early return or
            // exception yields zeros.
            iAmulet = 0;
            iCoin = 0;

            if (m_luaState == null)
                return;

            try
            {
                m_luaState.GetGlobal(LUA_CALLBACK_FUN);
                m_luaState.PushInteger(iFightCapacity);

                iAmulet = m_luaState.ToInteger(1);
                iCoin = m_luaState.ToInteger(2);

                //clean stack
                m_luaState.Pop(2);
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown; the outputs keep whatever had been
                // assigned before the failure.
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_CALLBACK_FUN, e));
            }
        }

        private void _GetMapInfo(out int iMapID,out int iMode)
        {
            // Same zero defaults as _GetReward, for the same early-return and failure cases.
            iMapID = 0;
            iMode = 0;

            if (m_luaState == null)
                return;

            try
            {
                m_luaState.GetGlobal(LUA_MAP_FUN);

                iMapID = m_luaState.ToInteger(1);
                iMode = m_luaState.ToInteger(2);
            
                //clean stack
                m_luaState.Pop(2);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_MAP_FUN, e));
            }
        }
        #endregion
        #endregion
    }
}
