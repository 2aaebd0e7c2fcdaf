using System;
using System.Reflection;
using UniLua;

namespace xGameUtility.Unilua
{
    /// <summary>
    /// A Lua state of one script package, used in the game's short form: GetGlobal(name) and the
    /// Push calls that follow set up a call of that global; the first read (To..., Pop, GetTop,
    /// ...) runs the call, and the results then stand at the stack positions where the function
    /// stood (1, 2, ... when the stack was empty). A global that is not a function is read as it
    /// is. An explicit Call or PCall runs the set-up call itself. An error of a call run by a read
    /// is thrown as an exception. Pop never removes more than the stack holds.
    /// </summary>
    public class xGameLuaMgr : ILuaState
    {
        private readonly ILuaState m_state;
        private readonly string m_strName;
        // stack index of the global function whose call is set up, 0 when none
        private int m_iPendingCall;

        public xGameLuaMgr(ILuaState state, string strName)
        {
            m_state = state;
            m_strName = strName;
        }

        /// <summary>
        /// Exposes a C# object to the scripts as the global name: a table whose fields call the
        /// object's public methods (obj:Method(...) or obj.Method(...)); number, string and bool
        /// arguments and results.
        /// </summary>
        public object this[string name]
        {
            set
            {
                _Flush();
                if (value == null)
                {
                    return;
                }
                m_state.NewTable();
                MethodInfo[] methods = value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
                for (int i = 0; i < methods.Length; ++i)
                {
                    MethodInfo method = methods[i];
                    if (method.IsSpecialName)
                    {
                        continue;
                    }
                    object target = method.IsStatic ? null : value;
                    m_state.PushCSharpFunction(lua => _CallMethod(lua, target, method));
                    m_state.SetField(-2, method.Name);
                }
                m_state.SetGlobal(name);
            }
        }

        public ThreadStatus Status
        {
            get { return m_state.Status; }
        }

        public void L_OpenLibs()
        {
            _Flush();
            m_state.L_OpenLibs();
        }

        public ThreadStatus L_DoFile(string filename)
        {
            _Flush();
            return m_state.L_DoFile(filename);
        }

        public ThreadStatus L_DoString(string s)
        {
            _Flush();
            return m_state.L_DoString(s);
        }

        public int GetTop()
        {
            _Flush();
            return m_state.GetTop();
        }

        public void Pop(int n)
        {
            _Flush();
            m_state.Pop(Math.Min(n, m_state.GetTop()));
        }

        public void Insert(int index)
        {
            _Flush();
            m_state.Insert(index);
        }

        public void Remove(int index)
        {
            _Flush();
            m_state.Remove(index);
        }

        public bool IsTable(int index)
        {
            _Flush();
            return m_state.IsTable(index);
        }

        public bool IsFunction(int index)
        {
            _Flush();
            return m_state.IsFunction(index);
        }

        public bool IsNoneOrNil(int index)
        {
            _Flush();
            return m_state.IsNoneOrNil(index);
        }

        public string ToString(int index)
        {
            _Flush();
            return m_state.ToString(index);
        }

        public bool ToBoolean(int index)
        {
            _Flush();
            return m_state.ToBoolean(index);
        }

        public int ToInteger(int index)
        {
            _Flush();
            return m_state.ToInteger(index);
        }

        public double ToNumber(int index)
        {
            _Flush();
            return m_state.ToNumber(index);
        }

        public void PushString(string s)
        {
            m_state.PushString(s);
        }

        public void PushInteger(int n)
        {
            m_state.PushInteger(n);
        }

        public void PushNumber(double n)
        {
            m_state.PushNumber(n);
        }

        public void PushBoolean(bool b)
        {
            m_state.PushBoolean(b);
        }

        public void PushCSharpFunction(CSharpFunctionDelegate f)
        {
            m_state.PushCSharpFunction(f);
        }

        public void NewTable()
        {
            m_state.NewTable();
        }

        public void GetField(int index, string key)
        {
            _Flush();
            m_state.GetField(index, key);
        }

        public void SetField(int index, string key)
        {
            _Flush();
            m_state.SetField(index, key);
        }

        public void GetGlobal(string name)
        {
            _Flush();
            m_state.GetGlobal(name);
            if (m_state.IsFunction(-1))
            {
                m_iPendingCall = m_state.GetTop();
            }
        }

        public void SetGlobal(string name)
        {
            _Flush();
            m_state.SetGlobal(name);
        }

        public void RawGetI(int index, int n)
        {
            _Flush();
            m_state.RawGetI(index, n);
        }

        public int L_Ref(int t)
        {
            _Flush();
            return m_state.L_Ref(t);
        }

        public void Call(int numArgs, int numResults)
        {
            m_iPendingCall = 0;
            m_state.Call(numArgs, numResults);
        }

        /// <summary>
        /// Runs the call set up by GetGlobal with every value pushed since, keeping no results.
        /// </summary>
        public void Call()
        {
            Call(m_state.GetTop() - m_iPendingCall, 0);
        }

        public ThreadStatus PCall(int numArgs, int numResults, int errFunc)
        {
            m_iPendingCall = 0;
            return m_state.PCall(numArgs, numResults, errFunc);
        }

        public void L_Traceback(ILuaState otherLua, string msg, int level)
        {
            _Flush();
            xGameLuaMgr other = otherLua as xGameLuaMgr;
            m_state.L_Traceback(other != null ? other.m_state : otherLua, msg, level);
        }

        public bool L_CallMeta(int obj, string name)
        {
            _Flush();
            return m_state.L_CallMeta(obj, name);
        }

        /// <summary>
        /// Runs the call set up by GetGlobal with the arguments pushed since.
        /// </summary>
        private void _Flush()
        {
            if (m_iPendingCall == 0)
            {
                return;
            }

            int iFunc = m_iPendingCall;
            m_iPendingCall = 0;
            int iArgs = m_state.GetTop() - iFunc;
            ThreadStatus status = m_state.PCall(iArgs, LuaDef.LUA_MULTRET, 0);
            if (status != ThreadStatus.LUA_OK)
            {
                string strError = m_state.ToString(-1);
                m_state.Pop(1);
                throw new Exception(string.Format("lua {0}: {1}", m_strName, strError));
            }
        }

        private static int _CallMethod(ILuaState lua, object target, MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            int iFirst = lua.IsTable(1) ? 2 : 1;
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; ++i)
            {
                int index = iFirst + i;
                Type type = parameters[i].ParameterType;
                if (type == typeof(string))
                {
                    args[i] = lua.ToString(index);
                }
                else if (type == typeof(bool))
                {
                    args[i] = lua.ToBoolean(index);
                }
                else if (type == typeof(int))
                {
                    args[i] = lua.ToInteger(index);
                }
                else
                {
                    args[i] = Convert.ChangeType(lua.ToNumber(index), type);
                }
            }

            object result = method.Invoke(target, args);
            if (method.ReturnType == typeof(void))
            {
                return 0;
            }
            if (result is string)
            {
                lua.PushString((string)result);
            }
            else if (result is bool)
            {
                lua.PushBoolean((bool)result);
            }
            else if (result is int)
            {
                lua.PushInteger((int)result);
            }
            else
            {
                lua.PushNumber(Convert.ToDouble(result));
            }
            return 1;
        }
    }
}
