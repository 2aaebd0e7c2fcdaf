/*
 * Keeps one CombatReporterData per combat id and gives access to the BattleEnd Lua package.
 * GetCombatReporterData creates an entry on its first request. Dispose empties that cache but
 * leaves the Lua state loaded. Each of the two Lua helpers pushes a global and its integer
 * arguments, reads stack slot 1 and pops one slot. If anything throws, they return an empty string
 * or zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;

namespace selneRo.Project.Assets.Scripts.DataManager.CombatReporter
{
    public class CombatReporterDataManager : TSingleton<CombatReporterDataManager>, IDisposable
    {
        private xGameLuaMgr m_luaState;
        private Dictionary<int, CombatReporterData> mList;
        public CombatReporterDataManager()
        {
            mList = new Dictionary<int, CombatReporterData>();
        }

        /// <summary>
        /// Lua脚本文件路径
        /// </summary>
        static string LUA_FILE_PATH = "BattleEnd";
        /// <summary>
        /// Lua函数名
        /// </summary>
        static string LUA_BATTLE_END_INFO = "Battle_End_Information";
        static string LUA_BATTLE_RELIVECONSUME = "Battle_Relive_Consume";

        public CombatReporterData GetCombatReporterData(int CombatId)
        {
            // Never returns null: an unknown id gets a fresh record with seeded counters. Later
            // calls with the same id return that same instance until Dispose clears the cache.
            if (!mList.ContainsKey(CombatId))
            {
                mList.Add(CombatId, new CombatReporterData(CombatId));
            }

            return mList[CombatId];


        }

        public void Dispose()
        {
            mList.Clear();
           
        }
        /// <summary>
        /// Lua脚本状态
        /// </summary>
        public xGameLuaMgr LuaState
        {
            get
            {
                // A failed load leaves the field null, so the next access tries the load again and
                // logs the error again.
                if (m_luaState == null)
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

        public string Battle_End_Information(int result, int end_reason, int killNum)
        {
            string res = string.Empty;
            try
            {
                //搜索LUA缓存，找到函数，将lua函数入栈
                LuaState.GetGlobal(LUA_BATTLE_END_INFO);
                //压入参数
                LuaState.PushInteger(result);
                LuaState.PushInteger(end_reason);
                LuaState.PushInteger(killNum);
                //从栈顶取出一个字符串
                res = LuaState.ToString(1);
                //弹出栈顶
                LuaState.Pop(1);

            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", LUA_BATTLE_END_INFO, e));
                // If LuaState is null, the first call on it throws and also ends up here, so
                // callers cannot tell a failure from a genuinely empty result.
                return string.Empty;
            }

            return res;
        }
        public int Battle_Relive_Consume(int iTime)
        {
            int result = 0;
            try
            {
                //搜索LUA缓存，找到函数，将lua函数入栈
                LuaState.GetGlobal(LUA_BATTLE_RELIVECONSUME);
                //压入参数
                LuaState.PushInteger(iTime);
                //从栈顶取出一个数字
                result = LuaState.ToInteger(1);
                //弹出栈顶
                LuaState.Pop(1);

            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", LUA_BATTLE_RELIVECONSUME, e));
                // Zero is also the normal return on failure, so a zero cost and a failed call look
                // the same to callers.
                return 0;
            }

            return result;
        }
      
    }
}
