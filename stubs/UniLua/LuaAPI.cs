// Stand-in for UniLua's LuaAPI (UniLua): creates Lua states.
namespace UniLua
{
    public static class LuaAPI
    {
        public static ILuaState NewState()
        {
            return new LuaState();
        }
    }
}
