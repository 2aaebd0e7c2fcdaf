// Stand-in for UniLua's ThreadStatus (UniLua): the status codes of a Lua call or load.
namespace UniLua
{
    public enum ThreadStatus
    {
        LUA_OK = 0,
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
        LUA_ERRFILE = 6,
    }
}
