// Part of the Unity engine stand-in (UnityEngine): finds a script class by its name across the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();

        // a full name first, then a simple name (Type.Name)
        internal static Type Find(string name)
        {
            Type found;
            if (s_Cache.TryGetValue(name, out found) && found != null) return found;
            found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in TypesOf(a))
                {
                    if (t.FullName == name) return s_Cache[name] = t;
                    if (found == null && t.Name == name) found = t;
                }
            }
            s_Cache[name] = found;
            return found;
        }

        static Type[] TypesOf(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }
    }
}
