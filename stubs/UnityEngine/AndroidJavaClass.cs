// Stand-in for Unity's AndroidJavaClass (UnityEngine): no Android runtime is present. A Java class whose plug-in has a
// stand-in (an assembly named by the Java package, e.g. com.channel.sdk.dll beside the program, holding a class of the
// Java class's full name) gets the static calls that class has a static method for; every other call does nothing and
// gives the default value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Type> s_StandIns = new Dictionary<string, Type>();

        readonly Type m_StandIn;

        public AndroidJavaClass(string className) { m_StandIn = FindStandIn(className); }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            object ret = Invoke(methodName, args);
            return ret is ReturnType ? (ReturnType)ret : default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }

        object Invoke(string methodName, object[] args)
        {
            MethodInfo method = m_StandIn == null ? null : m_StandIn.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            return method == null ? null : method.Invoke(null, args);
        }

        static Type FindStandIn(string className)
        {
            Type found;
            if (s_StandIns.TryGetValue(className, out found)) return found;
            int dot = className.LastIndexOf('.');
            string file = dot > 0 ? Path.Combine(AppContext.BaseDirectory, className.Substring(0, dot) + ".dll") : null;
            found = file != null && File.Exists(file) ? Assembly.LoadFrom(file).GetType(className) : null;
            s_StandIns[className] = found;
            return found;
        }
    }
}
