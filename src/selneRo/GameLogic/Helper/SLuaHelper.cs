/*
 * Creates a LuaHelper bound to the given Lua manager, registers it as the Lua global charHelper,
 * and returns 1.
 */
using xGameUtility.Unilua;

namespace selneRo.GameLogic.Helper
{
    public static class SLuaHelper
    {
        public static int OpenLib(xGameLuaMgr lua)
        {
            var charHelper = new LuaHelper();
            charHelper.SetCurLua(lua);
            lua["charHelper"] = charHelper;
            return 1;
        }
    }
}
