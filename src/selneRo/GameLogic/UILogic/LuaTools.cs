/*
 * Reads a named Lua global through xGameLuaMgr as a string, float or int. Each overload returns
 * the caller's default when no Lua state is given or when the read throws. Each one pushes the
 * global, reads stack index 1, then pops one value.
 */
using System;
using xGameUtility.Unilua;

namespace selneRo.GameLogic.UILogic
{
    public static class LuaTools
    {
        public static string GetParam(xGameLuaMgr lua, string key, string defVal)
        {
            string sParam = defVal;
            if (lua == null)
            {
                return sParam;
            }
            try
            {
                lua.GetGlobal(key);
                sParam = lua.ToString(1);
                lua.Pop(1);
            }
            catch (Exception _e)
            {
                // The error is only logged, and the caller gets defVal with no way to tell it from
                // a value read from Lua.
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", key, _e));
            }
            return sParam;
        }

        public static float GetParam(xGameLuaMgr lua, string key, float defVal)
        {
            float sParam = defVal;
            if (lua == null)
            {
                return sParam;
            }
            try
            {
                lua.GetGlobal(key);
                // ToNumber's result is narrowed to float, so values beyond float precision are
                // rounded.
                sParam = (float)lua.ToNumber(1);
                lua.Pop(1);
            }
            catch (Exception _e)
            {
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", key, _e));
            }
            return sParam;
        }

        public static int GetParam(xGameLuaMgr lua, string key, int defVal)
        {
            int sParam = defVal;
            if (lua == null)
            {
                return sParam;
            }
            try
            {
                lua.GetGlobal(key);
                sParam = lua.ToInteger(1);
                lua.Pop(1);
            }
            catch (Exception _e)
            {
                DevDebug.LogError(string.Format("Get {0} value is Error {1}!", key, _e));
            }
            return sParam;
        }
    }
}
