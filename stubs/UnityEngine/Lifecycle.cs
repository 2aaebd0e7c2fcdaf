// Part of the Unity engine stand-in (UnityEngine): calls the script messages (Awake, OnEnable, Start, Update ...) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Cache = new Dictionary<(Type, string, bool), MethodInfo>();

        // the method of that name on the script's class or a base class below MonoBehaviour (withArg: it takes one argument)
        internal static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (withArg ? n == 1 : n == 0)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_Cache[key] = found;
            return found;
        }

        // calls a message with no argument; false when the script has no such method
        internal static bool Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, false);
            if (m == null) return false;
            Invoke(mb, m, null);
            return true;
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && !mb.m_Destroyed) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // SendMessage: calls the method on each script of the object; true when one had it
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed) continue;
                MethodInfo m = FindMessage(mb.GetType(), name, true);
                object[] args = null;
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    args = new object[] { value };
                }
                else
                {
                    m = FindMessage(mb.GetType(), name, false);
                }
                if (m == null) continue;
                received = true;
                Invoke(mb, m, args);
            }
            return received;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.m_Awoken) return;
            mb.m_Awoken = true;
            Scene.s_Behaviours.Add(mb);
            Call(mb, "Awake");
            if (!mb.m_Destroyed) Refresh(mb);
        }

        // OnEnable / OnDisable when the script's enabled-and-active state has changed
        internal static void Refresh(MonoBehaviour mb)
        {
            bool live = mb.m_Awoken && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.ActiveInScene;
            if (live == mb.m_Live) return;
            mb.m_Live = live;
            Call(mb, live ? "OnEnable" : "OnDisable");
        }

        // after SetActive or a parent change: Awake / OnEnable / OnDisable through the object's tree
        internal static void UpdateActivation(GameObject go)
        {
            bool active = go.ActiveInScene;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed) continue;
                if (active && !mb.m_Awoken) Awake(mb);
                else Refresh(mb);
                if (!active) Coroutine.Stop(mb, r => true);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (!child.m_GameObject.m_Destroyed) UpdateActivation(child.m_GameObject);
            }
        }

        // OnDisable and OnDestroy as a script goes; its coroutines and delayed calls end
        internal static void Retire(MonoBehaviour mb)
        {
            if (mb.m_Live)
            {
                mb.m_Live = false;
                Call(mb, "OnDisable");
            }
            if (mb.m_Awoken) Call(mb, "OnDestroy");
            mb.m_Destroyed = true;
            Coroutine.Stop(mb, r => true);
            Scene.CancelInvoke(mb, null);
        }

        // Start for the live scripts that have not started yet
        internal static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in Scene.s_Behaviours.ToArray())
                {
                    if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
                    {
                        mb.m_Started = true;
                        again = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        // Update, LateUpdate or FixedUpdate for every live, started script
        internal static void RunAll(string message)
        {
            foreach (MonoBehaviour mb in Scene.s_Behaviours.ToArray())
            {
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, message);
            }
        }

        // a message to every live script (OnLevelWasLoaded, OnApplicationQuit ...)
        internal static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in Scene.s_Behaviours.ToArray())
            {
                if (!mb.m_Live || mb.m_Destroyed) continue;
                MethodInfo m = FindMessage(mb.GetType(), message, value != null);
                if (m != null) Invoke(mb, m, value != null ? new object[] { value } : null);
            }
        }
    }
}
