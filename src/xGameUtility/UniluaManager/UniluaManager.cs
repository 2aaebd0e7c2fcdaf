using System;
using System.Collections.Generic;
using UnityEngine;
using UniLua;
using xGameUtility.Unilua;

namespace xGameUtility.UniluaManager
{
    /// <summary>
    /// Hands out the Lua state of a script package: the script lua/&lt;package&gt;.lua, read like
    /// any data file (FS), run in a new state with the standard libraries. A package's state is
    /// made once and shared until Dispose; null when the script is missing or fails to run.
    /// </summary>
    public class UniluaManager : TSingleton<UniluaManager>, IDisposable
    {
        private const string LUA_FOLDER = "lua/";

        private readonly Dictionary<string, xGameLuaMgr> m_dicStates = new Dictionary<string, xGameLuaMgr>();

        public static UniluaManager Instance
        {
            get { return GetInstance(); }
        }

        public xGameLuaMgr GetStateFromPackage(string strPackage)
        {
            return GetStateFromPackage(strPackage, string.Empty, null, false);
        }

        public xGameLuaMgr GetStateFromPackage(string strPackage, string strLibName)
        {
            return GetStateFromPackage(strPackage, strLibName, null, false);
        }

        /// <summary>
        /// strLibName names the C# library the caller opens on the state, so a package opened with
        /// a library has its own state; a given libObject is exposed to the script under that
        /// name. bNewState gives a fresh state that is not shared.
        /// </summary>
        public xGameLuaMgr GetStateFromPackage(string strPackage, string strLibName, object libObject, bool bNewState)
        {
            string strKey = strPackage + "|" + strLibName;
            xGameLuaMgr state;
            if (!bNewState && m_dicStates.TryGetValue(strKey, out state))
            {
                return state;
            }

            state = _CreateState(strPackage);
            if (state == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(strLibName) && libObject != null)
            {
                state[strLibName] = libObject;
            }
            if (!bNewState)
            {
                m_dicStates[strKey] = state;
            }
            return state;
        }

        /// <summary>
        /// Forgets the shared states (holders keep theirs); the next request of a package runs its
        /// script in a new state.
        /// </summary>
        public void Dispose()
        {
            m_dicStates.Clear();
        }

        private xGameLuaMgr _CreateState(string strPackage)
        {
            TextAsset script = FS.LoadTextAsset(LUA_FOLDER + strPackage);
            if (script == null)
            {
                DevDebug.LogError("UniluaManager: no script " + LUA_FOLDER + strPackage);
                return null;
            }

            ILuaState lua = LuaAPI.NewState();
            lua.L_OpenLibs();
            if (lua.L_DoString(script.text) != ThreadStatus.LUA_OK)
            {
                DevDebug.LogError("UniluaManager: " + strPackage + ": " + lua.ToString(-1));
                return null;
            }
            lua.Pop(lua.GetTop());
            return new xGameLuaMgr(lua, strPackage);
        }
    }
}
