/*
 * Exposes values and small rules kept in the Lua package UILua/UILua to C# UI code. The
 * constructor fetches one Lua state from UniluaManager, and every accessor works on that shared
 * stack. Each one pushes a global by name, possibly followed by integer arguments, reads one or
 * two stack slots as integers or a string, and pops. Each accessor also takes a fallback, returned
 * when the state failed to load or after Dispose. Exceptions are logged and leave the fallback in
 * place, so callers get a value rather than an exception.
 */
using System;
using UnityEngine;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts;

namespace selneRo.GameLogic.UILogic
{
    public class UILuaManager : TSingleton<UILuaManager>, IDisposable
    {
        private static string LUA_FILE_PATH = "UILua/UILua";
        /// <summary>
        /// Public global names for use with GetParam; each string must match a global defined in
        /// the Lua package.
        /// </summary>
        public static string Param_NewPlayerWarnSettingBattleTime = "NewPlayerSettingWarnBattleTime";
        public static string Param_RelieveTianTiHonor = "RelieveTianTiHonor";
        public static string Param_RelieveTianTiHeroCount = "RelieveTianTiHeroCount";
        public static string Param_LadderGradeCount = "MaxTianTiGradeTime";
        public static string Param_LadderPromotionCount = "MaxTianTiPromotionTime";
        public static string Param_RecruitTextureUlr = "RecruitTextureUlr";
        public static string Param_TexturesActivityShowCount = "TexturesActivityShowCount";
        public static string Param_RecruitTextureUlr1205 = "RecruitTextureUlr1205";

        /// <summary>
        /// Shared by all accessors; it is null when loading failed or after Dispose, and then every
        /// method returns its fallback.
        /// </summary>
        private xGameLuaMgr mLuaState = null;
        private string Lua_Function_Unlock_BattleMode = "IsCanBattle";

        private string Lua_Func_TipsType = "TipsType";

        private string Lua_Func_Report = "JuBao";

        private string Func_CreditLevel = "CreditLevel";
        private string Func_RenewCreditCost = "RenewCreditCost";
        private string Func_CouldRenewCredit = "CouldRenewCredit";

        public UILuaManager()
        {
            mLuaState = UniluaManager.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
            }
        }

        public void Dispose()
        {
            mLuaState = null;
        }

        /// <summary>
        /// Integer variant: returns defaultValue when there is no state, otherwise the value read
        /// from stack slot 1 after pushing the global named paramName; if reading throws,
        /// defaultValue is kept.
        /// </summary>
        public int GetParam(string paramName, int defaultValue)
        {
            int paramValue = defaultValue;
            if (mLuaState == null)
            {
                return defaultValue;
            }
            try
            {
                mLuaState.GetGlobal(paramName);
                paramValue = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", paramName, e));
            }

            return paramValue;
        }

        /// <summary>
        /// String variant with the same flow as the integer overload, reading slot 1 with ToString.
        /// </summary>
        public string GetParam(string paramName, string defaultValue)
        {
            string paramValue = defaultValue;
            if (mLuaState == null)
            {
                return defaultValue;
            }
            try
            {
                mLuaState.GetGlobal(paramName);
                paramValue = mLuaState.ToString(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", paramName, e));
            }

            return paramValue;
        }

        /// <summary>
        /// Pushes the global named by Lua_Function_Unlock_BattleMode, then mapMode, teamMode and
        /// battleTime, reads stack slot 1 as an integer and pops one value; returns 0 when there is
        /// no state or the read fails.
        /// </summary>
        public int BattleTimesForUnLockMode(int mapMode, int teamMode, int battleTime)
        {
            int mode = 0;
            if (mLuaState == null)
            {
                return 0;
            }
            try
            {
                mLuaState.GetGlobal(Lua_Function_Unlock_BattleMode);
                mLuaState.PushInteger(mapMode);
                mLuaState.PushInteger(teamMode);
                mLuaState.PushInteger(battleTime);
                mode = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Lua_Function_Unlock_BattleMode, e));
            }
            return mode;
        }

        /// <summary>
        /// Same pattern with two integer arguments and the TipsType global; 0 is the fallback.
        /// </summary>
        public int GetTipsType(int mapMode, int teamMode)
        {
            int mode = 0;
            if (mLuaState == null)
            {
                return 0;
            }
            try
            {
                mLuaState.GetGlobal(Lua_Func_TipsType);
                mLuaState.PushInteger(mapMode);
                mLuaState.PushInteger(teamMode);
                mode = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Lua_Func_TipsType, e));
            }
            return mode;
        }

        /// <summary>
        /// Both outputs start at 0 so they are assigned even on the early return or an exception;
        /// on success they come from stack slots 1 and 2, and two values are popped.
        /// </summary>
        public void GetReportReason(int posId, out int uiStringId, out int reasonId)
        {
            uiStringId = 0;
            reasonId = 0;
            if (mLuaState == null)
            {
                return;
            }
            try
            {
                mLuaState.GetGlobal(Lua_Func_Report);
                mLuaState.PushInteger(posId);
                uiStringId = mLuaState.ToInteger(1);
                reasonId = mLuaState.ToInteger(2);
                mLuaState.Pop(2);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Lua_Func_Report, e));
            }
        }

        /// <summary>
        /// Reads the level for a credit value from the CreditLevel global, keeping defaultLevel
        /// when the state is missing or the read throws.
        /// </summary>
        public int GetCreditLevel(int credit, int defaultLevel)
        {
            int l = defaultLevel;
            if (mLuaState == null)
            {
                return defaultLevel;
            }
            try
            {
                mLuaState.GetGlobal(Func_CreditLevel);
                mLuaState.PushInteger(credit);
                l = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Func_CreditLevel, e));
            }

            return l;
        }

        /// <summary>
        /// Without a Lua state this returns true, but once a state exists only a read value of
        /// exactly 1 means true, so an exception (isCan stays 0) or any other number such as 2
        /// gives false.
        /// </summary>
        public bool CouldRenewCredit(int credit)
        {
            int isCan = 0;
            if (mLuaState == null)
            {
                return true;
            }
            try
            {
                mLuaState.GetGlobal(Func_CouldRenewCredit);
                mLuaState.PushInteger(credit);
                isCan = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Func_CouldRenewCredit, e));
            }

            return (isCan == 1);
        }

        /// <summary>
        /// Same flow as GetCreditLevel for the RenewCreditCost global, with defaultCost as the
        /// fallback.
        /// </summary>
        public int GetRenewCreditCost(int credit, int defaultCost)
        {
            int cost = defaultCost;
            if (mLuaState == null)
            {
                return defaultCost;
            }
            try
            {
                mLuaState.GetGlobal(Func_RenewCreditCost);
                mLuaState.PushInteger(credit);
                cost = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Func_RenewCreditCost, e));
            }

            return cost;
        }
    }

}
