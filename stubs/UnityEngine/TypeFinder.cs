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
            LoadReferences();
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

        static bool s_Loaded;

        // Unity loads every script assembly of the player at start; here the referenced ones are loaded on first use
        static void LoadReferences()
        {
            if (s_Loaded) return;
            s_Loaded = true;
            Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            HashSet<string> seen = new HashSet<string>();
            foreach (Assembly a in todo) seen.Add(a.GetName().Name);
            while (todo.Count > 0)
            {
                foreach (AssemblyName r in todo.Dequeue().GetReferencedAssemblies())
                {
                    if (!seen.Add(r.Name)) continue;
                    try
                    {
                        todo.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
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
