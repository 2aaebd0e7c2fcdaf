/*
 * Wraps the Lua state loaded from the Inscription package and reads integer results for the gem
 * page opening cost, a gem effect ID and named global parameters. Init must run before the other
 * methods. Until it does, or if loading failed, each method returns its fallback: 999 for the page
 * cost, 0 for the effect ID and the caller's default for GetParam.
 */
using System;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using UnityEngine;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemLuaMgr : IDisposable
    {
        private xGameLuaMgr mLuaState;
        public static string CrystalToGemStone = "CrystalToGemStone";

        public GemLuaMgr()
        {}

        /// <summary>
        /// 符文开启、升级函数相关
        /// </summary>
        private string mLuaPath = "Inscription/Inscription";//符文开启所需lua脚本的名字
        private string mFunc_CreateGemPageCost = "OpenSpellPageCost";//调用的lua函数名

        private string mFunc_GemEffect = "GetSpellEffect";//调用的lua函数名

        internal void Init()
        {
            mLuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(mLuaPath);
            // A failed load is logged and leaves mLuaState null, so later calls return their
            // fallbacks.
            if (mLuaState == null)
            {
                Debug.LogError(string.Format("加载脚本{0}失败，未找到脚本", mLuaPath));
                return;
            }
        }

        public int CreateGemPageCost(int pageIndex, int costType)
        {
            int res = 999;
            if (mLuaState == null)
                return 999;

            // Any exception from the Lua calls is logged with the script and function name, and
            // the method returns 999.
            try
            {
                mLuaState.GetGlobal(mFunc_CreateGemPageCost);
                mLuaState.PushInteger(pageIndex);
                mLuaState.PushInteger(costType);
                res = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", mLuaPath, mFunc_CreateGemPageCost, e));
            }
            return res;
        }

        public int GetEffectID(int InsNum, int lowestLevel, int headFrame)
        {
            int effectID = 0;
            if (mLuaState == null)
                return 0;

            // Same pattern as CreateGemPageCost, but with three integer arguments and 0 as the
            // value on failure.
            try
            {
                mLuaState.GetGlobal(mFunc_GemEffect);
                mLuaState.PushInteger(InsNum);
                mLuaState.PushInteger(lowestLevel);
                mLuaState.PushInteger(headFrame);
                effectID = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", mLuaPath, mFunc_GemEffect, e));
            }
            return effectID;
        }

        /// <summary>
        /// Reads a global by name as an integer. For example, GetParam("X", 5) gives 5 when no Lua
        /// state is loaded or the read throws.
        /// </summary>
        public int GetParam(string paramName,int defaultValue)
        {
            int returnValue = defaultValue;
            if (mLuaState == null)
                return defaultValue;

            try
            {
                mLuaState.GetGlobal(paramName);
                returnValue = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("Get {0} value is Error {1}!", paramName, e));
            }

            return returnValue;
        }

        public void Dispose()
        {
            // Only drops the reference; later calls then return their fallbacks.
            mLuaState = null;
        }
    }
}
