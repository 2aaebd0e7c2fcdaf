// Stand-in for UniLua's ILuaState (UniLua): the Lua stack API the game calls.
namespace UniLua
{
    /// <summary>
    /// The stack calls of a Lua state, as the game makes them (index 1 is the bottom of the stack,
    /// -1 the top). Integers are 32-bit as the game reads them; a number with a fraction is
    /// truncated by ToInteger.
    /// </summary>
    public interface ILuaState
    {
        /// <summary>LUA_OK, or the error status of the last Call (its message is then on top).</summary>
        ThreadStatus Status { get; }

        void L_OpenLibs();
        ThreadStatus L_DoFile(string filename);
        ThreadStatus L_DoString(string s);

        int GetTop();
        void Pop(int n);
        void Insert(int index);
        void Remove(int index);

        bool IsTable(int index);
        bool IsFunction(int index);
        bool IsNoneOrNil(int index);
        string ToString(int index);
        bool ToBoolean(int index);
        int ToInteger(int index);
        double ToNumber(int index);

        void PushString(string s);
        void PushInteger(int n);
        void PushNumber(double n);
        void PushBoolean(bool b);
        void PushCSharpFunction(CSharpFunctionDelegate f);

        void NewTable();
        void GetField(int index, string key);
        void SetField(int index, string key);
        void GetGlobal(string name);
        void SetGlobal(string name);
        void RawGetI(int index, int n);
        int L_Ref(int t);

        void Call(int numArgs, int numResults);
        ThreadStatus PCall(int numArgs, int numResults, int errFunc);
        void L_Traceback(ILuaState otherLua, string msg, int level);
        bool L_CallMeta(int obj, string name);
    }
}
