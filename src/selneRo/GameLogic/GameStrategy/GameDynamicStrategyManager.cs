/*
 * Supplies combat presentation values read from a shared Lua state: the effect IDs shown when one
 * role type attacks another, and outline colours per render type. GameDynamicStrategyManager is a
 * singleton that loads the state once in its constructor from the package named by LUA_FILE_NAME,
 * and it caches every result. CommonAttckedEffectsData gets the same state back through the
 * singleton's GetInstance. Each lookup checks its cache first and only then queries the Lua state.
 * Dispose drops both the state and the caches.
 */
using System.Collections.Generic;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using UnityEngine;
using System;

namespace selneRo.GameLogic.GameStrategy
{
    /// <summary>
    /// 共用的受攻击表现数据
    /// </summary>
    class CommonAttckedEffectsData
    {
        /// <summary>
        /// Both role types default to NONE and are set only by the public constructor.
        /// </summary>
        private CharactorDataDefine.EACTORROLETYPE m_eAttackerRoleType = CharactorDataDefine.EACTORROLETYPE.NONE;
        /// <summary>
        /// 攻击者的角色类型
        /// </summary>
        public CharactorDataDefine.EACTORROLETYPE AttackerRoleType
        {
            get { return m_eAttackerRoleType; }
        }

        private CharactorDataDefine.EACTORROLETYPE m_eDefencerRoleType = CharactorDataDefine.EACTORROLETYPE.NONE;
        /// <summary>
        /// 防御者的角色类型
        /// </summary>
        public CharactorDataDefine.EACTORROLETYPE DefencerRoleType
        {
            get { return m_eDefencerRoleType; }
        }

        /// <summary>
        /// Stays empty when the Lua state is missing, when Lua yields no string, or when parsing
        /// fails before the first ID.
        /// </summary>
        private List<int> m_listEffects = new List<int>();
        /// <summary>
        /// 特效列表
        /// </summary>
        public IList<int> EffectList
        {
            // Callers get a read-only wrapper, so the cached list can't be changed from outside.
            get { return m_listEffects.AsReadOnly(); }
        }

        protected CommonAttckedEffectsData() { }

        const string COMMON_ATTACKED_EFFECTS_FUN_NAME = "GetCommonAttackedEffects";
        /// <summary>
        /// Fills the effect list once, at construction, by querying the shared Lua state for this
        /// attacker/defender pair. The manager caches the instance, so the query runs once per
        /// pair.
        /// </summary>
        public CommonAttckedEffectsData(CharactorDataDefine.EACTORROLETYPE attackerRoleType
            ,CharactorDataDefine.EACTORROLETYPE defencerRoleType)
        {
            m_eAttackerRoleType = attackerRoleType;
            m_eDefencerRoleType = defencerRoleType;

            // Without a state the object keeps its role types but has an empty effect list.
            xGameLuaMgr state = TSingleton<GameDynamicStrategyManager>.GetInstance().CommonLuaState;
            if (null == state)
            {
                return;
            }

            try
            {
                state.GetGlobal(COMMON_ATTACKED_EFFECTS_FUN_NAME);
                state.PushInteger((int)attackerRoleType);
                state.PushInteger((int)defencerRoleType);
                // The Lua value at stack index 1 is read as a '|'-separated string of effect IDs.
                string rtn = state.ToString(1);
                if (null != rtn && string.Empty != rtn)
                {
                    string[] arrStrEffects = rtn.Split('|');
                    foreach (string strEffectID in arrStrEffects)
                    {
                        // Example: "101|0|205" gives [101, 205], because zero IDs are dropped. A
                        // part that is not an integer makes int.Parse throw, which keeps the IDs
                        // parsed so far and skips the Pop.
                        int iEffectID = int.Parse(strEffectID);
                        if (0 != iEffectID)
                        {
                            m_listEffects.Add(iEffectID);
                        }
                    }
                }
                state.Pop(1);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The constructor still completes, and the object is
                // cached with whatever was parsed.
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", COMMON_ATTACKED_EFFECTS_FUN_NAME, ex));
            }
        }
    }

    /// <summary>
    /// 游戏逻辑策略管理器（那些不重要的倒也被model定义的提前在lua环境第一个执行的逻辑策略）
    /// </summary>
    class GameDynamicStrategyManager : TSingleton<GameDynamicStrategyManager>, IDisposable
    {
        private xGameLuaMgr m_luaState = null;
        public xGameLuaMgr CommonLuaState
        {
            get { return m_luaState; }
        }

        /// <summary>
        /// 已经获取过的共用受攻击表现特效列表
        /// </summary>
        private List<CommonAttckedEffectsData> m_listCommonAttackedEffects = new List<CommonAttckedEffectsData>();

        /// <summary>
        /// Name of the Lua package that is loaded into the shared state.
        /// </summary>
        private string LUA_FILE_NAME = "CommonStrategy";
        public GameDynamicStrategyManager()
        {
            // The state is fetched once, here. A null result turns every lookup into its default:
            // empty effects and a white outline.
            m_luaState = xGameUtility.TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_NAME);
        }

        /// <summary>
        /// After Dispose the state is null, so later effect lookups build and cache empty lists and
        /// colour lookups return white.
        /// </summary>
        public void Dispose()
        {
            m_luaState = null;

            m_listCommonAttackedEffects.Clear();
            m_dicOutlineColor.Clear();
        }

        public IList<int> GetCommonAttackedEffects(CharactorDataDefine.EACTORROLETYPE attackerRoleType
            , CharactorDataDefine.EACTORROLETYPE defencerRoleType)
        {
            return _GetCommonAttackedEffects(attackerRoleType, defencerRoleType);
        }

        /// <summary>
        /// Caches outline colours by render type and is filled only by successful Lua reads.
        /// </summary>
        private Dictionary<int, UnityEngine.Color> m_dicOutlineColor = new Dictionary<int, Color>(); 
        /// <summary>
        /// 获取玩家身体和头发的描线颜色
        /// </summary>
        /// <returns></returns>
        public Color GetPlayerRenderOutLineColor(int iRenderType)
        {
            Color color = _GetPlayerRenderOutLineColor(iRenderType);
            return color;
        }
        string OUTLINE_COLOR_LUA_FUN = "GetOutlineColor";
        private Color _GetPlayerRenderOutLineColor(int iRenderType)
        {
            if (null == m_luaState)
            {
                return Color.white;
            }

            // A cached colour is returned without touching Lua. Only Dispose clears the cache, so
            // an entry is never refreshed while the manager lives.
            if (m_dicOutlineColor.ContainsKey(iRenderType))
            {
                return m_dicOutlineColor[iRenderType];
            }
            
            try
            {
                m_luaState.GetGlobal(OUTLINE_COLOR_LUA_FUN);
                m_luaState.PushInteger(iRenderType);
                Color tempColor;
                // Stack slots 1 to 4 are read as red, green, blue and alpha, and then all four are
                // popped.
                tempColor.r = (float)m_luaState.ToNumber(1);
                tempColor.g = (float)m_luaState.ToNumber(2);
                tempColor.b = (float)m_luaState.ToNumber(3);
                tempColor.a = (float)m_luaState.ToNumber(4);
                m_luaState.Pop(4);
                m_dicOutlineColor.Add(iRenderType, tempColor);
                return tempColor;
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", OUTLINE_COLOR_LUA_FUN, ex));
            }

            // An exception is logged and white is returned without caching, so the same render
            // type queries Lua again on the next call.
            return Color.white;
        }

        private IList<int> _GetCommonAttackedEffects(CharactorDataDefine.EACTORROLETYPE attackerRoleType
            , CharactorDataDefine.EACTORROLETYPE defencerRoleType)
        {
            // Linear search over the cached pairs. A missing pair is built and cached, so each
            // attacker/defender pair queries Lua at most once, even when its result is empty.
            CommonAttckedEffectsData data = m_listCommonAttackedEffects.Find(curdata => curdata.AttackerRoleType == attackerRoleType && curdata.DefencerRoleType == defencerRoleType);
            if (null == data)
            {
                data = new CommonAttckedEffectsData(attackerRoleType, defencerRoleType);
                m_listCommonAttackedEffects.Add(data);
            }
            if (null == data)
            {
                return null;
            }
            return data.EffectList;
        }
    }
}
