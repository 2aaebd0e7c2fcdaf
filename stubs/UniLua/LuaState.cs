// Stand-in for UniLua's LuaState (UniLua): a Lua state, handing each call on to real Lua 5.4 (KeraLua).
using System;
using System.Collections.Generic;
using System.Text;

namespace UniLua
{
    public class LuaState : ILuaState
    {
        private readonly KeraLua.Lua m_lua;
        // C# functions pushed into Lua stay referenced here while the state lives
        private readonly List<KeraLua.LuaFunction> m_functions;
        private ThreadStatus m_status = ThreadStatus.LUA_OK;

        public LuaState()
        {
            m_lua = new KeraLua.Lua(false);
            m_lua.Encoding = Encoding.UTF8;
            m_functions = new List<KeraLua.LuaFunction>();
        }

        private LuaState(KeraLua.Lua lua, List<KeraLua.LuaFunction> functions)
        {
            m_lua = lua;
            m_functions = functions;
        }

        public ThreadStatus Status
        {
            get { return m_status; }
        }

        public void L_OpenLibs()
        {
            m_lua.OpenLibs();
        }

        public ThreadStatus L_DoFile(string filename)
        {
            KeraLua.LuaStatus status = m_lua.LoadFile(filename);
            if (status == KeraLua.LuaStatus.OK)
            {
                status = m_lua.PCall(0, LuaDef.LUA_MULTRET, 0);
            }
            return ToThreadStatus(status);
        }

        public ThreadStatus L_DoString(string s)
        {
            KeraLua.LuaStatus status = m_lua.LoadString(s);
            if (status == KeraLua.LuaStatus.OK)
            {
                status = m_lua.PCall(0, LuaDef.LUA_MULTRET, 0);
            }
            return ToThreadStatus(status);
        }

        public int GetTop()
        {
            return m_lua.GetTop();
        }

        public void Pop(int n)
        {
            m_lua.Pop(n);
        }

        public void Insert(int index)
        {
            m_lua.Insert(index);
        }

        public void Remove(int index)
        {
            m_lua.Remove(index);
        }

        public bool IsTable(int index)
        {
            return m_lua.IsTable(index);
        }

        public bool IsFunction(int index)
        {
            return m_lua.IsFunction(index);
        }

        public bool IsNoneOrNil(int index)
        {
            return m_lua.IsNoneOrNil(index);
        }

        /// <summary>The string or number at index as a string; null for any other value.</summary>
        public string ToString(int index)
        {
            return m_lua.ToString(index, false);
        }

        public bool ToBoolean(int index)
        {
            return m_lua.ToBoolean(index);
        }

        public int ToInteger(int index)
        {
            if (m_lua.IsInteger(index))
            {
                return (int)m_lua.ToInteger(index);
            }
            return (int)m_lua.ToNumber(index);
        }

        public double ToNumber(int index)
        {
            return m_lua.ToNumber(index);
        }

        public void PushString(string s)
        {
            m_lua.PushString(s);
        }

        public void PushInteger(int n)
        {
            m_lua.PushInteger(n);
        }

        public void PushNumber(double n)
        {
            m_lua.PushNumber(n);
        }

        public void PushBoolean(bool b)
        {
            m_lua.PushBoolean(b);
        }

        /// <summary>
        /// Pushes f as a Lua function. An exception thrown by f becomes a Lua error carrying its
        /// message.
        /// </summary>
        public void PushCSharpFunction(CSharpFunctionDelegate f)
        {
            List<KeraLua.LuaFunction> functions = m_functions;
            LuaState owner = this;
            KeraLua.LuaFunction function = (IntPtr handle) =>
            {
                // UniLua hands the function the thread's own state. Here, a call arriving on
                // another Lua thread, such as a coroutine, gets a new wrapper around that thread
                // that shares the function list. Any Status set by Call through that wrapper is
                // lost once the function returns.
                LuaState lua = handle == owner.m_lua.Handle ? owner : new LuaState(KeraLua.Lua.FromIntPtr(handle), functions);
                string error = null;
                int results = 0;
                try
                {
                    results = f(lua);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                if (error != null)
                {
                    lua.m_lua.PushString(error);
                    return lua.m_lua.Error();
                }
                return results;
            };
            functions.Add(function);
            m_lua.PushCFunction(function);
        }

        public void NewTable()
        {
            m_lua.NewTable();
        }

        public void GetField(int index, string key)
        {
            m_lua.GetField(index, key);
        }

        public void SetField(int index, string key)
        {
            m_lua.SetField(index, key);
        }

        public void GetGlobal(string name)
        {
            m_lua.GetGlobal(name);
        }

        public void SetGlobal(string name)
        {
            m_lua.SetGlobal(name);
        }

        public void RawGetI(int index, int n)
        {
            m_lua.RawGetInteger(index, n);
        }

        public int L_Ref(int t)
        {
            return m_lua.Ref((KeraLua.LuaRegistry)t);
        }

        /// <summary>
        /// Calls the function below the numArgs arguments. Runs protected: an error leaves its
        /// message on top and shows in Status, as the callers check it.
        /// </summary>
        public void Call(int numArgs, int numResults)
        {
            // Unlike UniLua, where an error in an unprotected Call propagates as an exception, the
            // error is caught here. The function and its arguments are removed and only the
            // message is left on the stack, not numResults results, so a caller has to check
            // Status before reading any results.
            m_status = ToThreadStatus(m_lua.PCall(numArgs, numResults, 0));
        }

        public ThreadStatus PCall(int numArgs, int numResults, int errFunc)
        {
            return ToThreadStatus(m_lua.PCall(numArgs, numResults, errFunc));
        }

        public void L_Traceback(ILuaState otherLua, string msg, int level)
        {
            m_lua.Traceback(((LuaState)otherLua).m_lua, msg, level);
        }

        public bool L_CallMeta(int obj, string name)
        {
            return m_lua.CallMetaMethod(obj, name);
        }

        private static ThreadStatus ToThreadStatus(KeraLua.LuaStatus status)
        {
            switch (status)
            {
                case KeraLua.LuaStatus.OK: return ThreadStatus.LUA_OK;
                case KeraLua.LuaStatus.Yield: return ThreadStatus.LUA_YIELD;
                case KeraLua.LuaStatus.ErrRun: return ThreadStatus.LUA_ERRRUN;
                case KeraLua.LuaStatus.ErrSyntax: return ThreadStatus.LUA_ERRSYNTAX;
                case KeraLua.LuaStatus.ErrMem: return ThreadStatus.LUA_ERRMEM;
                case KeraLua.LuaStatus.ErrErr: return ThreadStatus.LUA_ERRERR;
                default: return ThreadStatus.LUA_ERRFILE;
            }
        }
    }
}
