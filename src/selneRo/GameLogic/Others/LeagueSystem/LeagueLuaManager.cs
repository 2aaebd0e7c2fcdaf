/*
 * Wraps a Lua state loaded from the League/League package and reads integers from it. The state is
 * fetched once in the constructor and stays null when loading fails; every reader then returns its
 * fallback value. Dispose drops the reference.
 */
using System;
using xGameUtility.Unilua;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    public class LeagueLuaManager : IDisposable
    {
        private const string LUA_FILE_PATH = "League/League";
        private xGameLuaMgr mLuaState;
        public LeagueLuaManager()
        {
            mLuaState = xGameUtility.TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                return;
            }
        }

        public static string Func_GetLeagueNoticeByChannel = "GetLeagueNoticeByChannel";

        public void Dispose()
        {
            mLuaState = null;
        }

        /// <summary>
        /// Pushes the named global, reads stack index 1 as an integer and pops one value;
        /// defaultValue is returned when no state is loaded or an exception is logged.
        /// </summary>
        public int GetParam(string paramName, int defaultValue)
        {
            int ret = defaultValue;
            if (mLuaState == null)
            {
                return defaultValue;
            }
            try
            {
                mLuaState.GetGlobal(paramName);
                ret = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception err)
            {
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", paramName, err));
            }
            return ret;
        }

        /// <summary>
        /// Pushes the global named by Func_GetLeagueNoticeByChannel and both arguments, then reads
        /// stack index 1; the result is 0 without a state or after a logged exception.
        /// </summary>
        public int GetLeagueNoticeByChannel(int matchId, int channelId)
        {
            int ret = 0;
            if (mLuaState == null)
            {
                return 0;
            }
            try
            {
                mLuaState.GetGlobal(Func_GetLeagueNoticeByChannel);
                mLuaState.PushInteger(matchId);
                mLuaState.PushInteger(channelId);
                ret = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception err)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Func_GetLeagueNoticeByChannel, err));
            }
            return ret;
        }
    }
}
