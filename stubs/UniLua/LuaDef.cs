// Stand-in for UniLua's LuaDef (UniLua): the constants callers pass to ILuaState.
namespace UniLua
{
    public static class LuaDef
    {
        // pseudo-index of the registry table in Lua 5.4 (-LUAI_MAXSTACK - 1000)
        public const int LUA_REGISTRYINDEX = -1001000;

        // number of results of a call that keeps all of them
        public const int LUA_MULTRET = -1;
    }
}
