// Stand-in for UniLua's CSharpFunctionDelegate (UniLua): a C# function callable from Lua.
namespace UniLua
{
    /// <summary>
    /// Gets its arguments on the stack of lua (1..n) and returns how many results it pushed.
    /// </summary>
    public delegate int CSharpFunctionDelegate(ILuaState lua);
}
