/*
 * Reads configuration values and integer results from one Lua state, loaded from the
 * "ServerAndClient" package when the singleton is built. Each query method checks the state,
 * pushes a named global and its integer arguments, reads the integer at stack index 1 and pops one
 * value. When no state is loaded, a method returns its hard-coded default. Exceptions are logged
 * rather than thrown.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using UnityEngine;
using xGameData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using xGameUtility.UniluaManager;
using xGameUtility.Unilua;
using xGameUtility;

namespace selneRo.GameLogic.UILogic
{
    /// <summary>
    /// 公共配置
    /// </summary>
    public class CommonLuaManager : TSingleton<CommonLuaManager>, IDisposable
    {
        public const int MAX_PRICE = 9999;

        private static readonly string LUA_FILE_PATH = "ServerAndClient";

        public static string Param_NewPlayerSprint = "NewPlayerSprint";

        private xGameLuaMgr mLuaState = null;

        public CommonLuaManager()
        {
            // If loading fails, the error is only logged. The object still exists with a null
            // state, and the query methods then return their defaults.
            mLuaState =  TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                return;
            }
        }

        /// <summary>
        /// After Dispose the state is null, so later queries fall back to their defaults.
        /// </summary>
        public void Dispose()
        {
            mLuaState = null;
        }

        private readonly string Func_GetLadderMaxTimes = "GetTianTiMaxTimes";
        private string Func_FriendLimit = "FriendOfThisLv";
        private string Func_ExpendFriendCost = "CostToGotFriendNum";

        //从Lua文件中读取变量
        public string GetParam(string key, string def)
        {
            // All three overloads pass the same state, key and default to LuaTools; the type of
            // the default picks which overload runs.
            return LuaTools.GetParam(mLuaState, key, def);
        }

        //从Lua文件中读取变量
        public float GetParam(string key, float def)
        {
            return LuaTools.GetParam(mLuaState, key, def);
        }

        //从Lua文件中读取变量
        public int GetParam(string key, int def)
        {
            return LuaTools.GetParam(mLuaState, key, def);
        }

        /// <summary>
        /// 根据参数获得每天天梯次数上限
        /// </summary>
        /// <param name="ladderHonor">段位</param>
        /// <returns></returns>
        public int GetLadderMaxTimes(int ladderTimes, int version, int ladderHonor)
        {
            // Fallback of 10 daily ladder attempts, returned when no state is loaded or when an
            // exception is thrown before the read.
            int ret = 10;

            if (mLuaState == null) {
                return ret;
            }

            try
            {
                // Stack order matters. The global goes first, then ladderTimes, version and
                // ladderHonor, and the value read is at index 1, the bottom of the stack.
                mLuaState.GetGlobal(Func_GetLadderMaxTimes);
                mLuaState.PushInteger(ladderTimes);
                mLuaState.PushInteger(version);
                mLuaState.PushInteger(ladderHonor);
                ret = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                // The exception is logged and the method falls through to return whatever ret held
                // at that point.
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", Func_GetLadderMaxTimes, e));
            }

            return ret;

        }
        /// <summary>
        /// 根据玩家等级获得好友上限
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public int GetMaxFriendNum(int time)
        {
            // Fallback friend limit of 10000, used when the state is missing or the read fails.
            int maxFriendNum = 10000;

            if (mLuaState == null)
            {
                return maxFriendNum;
            }

            try
            {
                mLuaState.GetGlobal(Func_FriendLimit);
                mLuaState.PushInteger(time);
                maxFriendNum = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", Func_FriendLimit, e));
            }

            return maxFriendNum;

        }
        /// <summary>
        /// 根据好友的数量花费砖石或者晶片
        /// </summary>
        /// <param name="time"></param>
        /// <param name="moneyType"></param>
        /// <returns></returns>
        public int GetCostForExpendFriend(int time, int moneyType)
        {
            // Fallback cost of 90000 for the same cases; moneyType is pushed after time.
            int cost = 90000;

            if (mLuaState == null)
            {
                return cost;
            }

            try
            {
                mLuaState.GetGlobal(Func_ExpendFriendCost);
                mLuaState.PushInteger(time);
                mLuaState.PushInteger(moneyType);
                cost = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", Func_ExpendFriendCost, e));
            }

            return cost;
        }     
    }

    public class DynamicItemData
    {
        public DynamicItemData()
        {

        }
    }
}
