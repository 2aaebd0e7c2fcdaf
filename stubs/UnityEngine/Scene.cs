// Part of the Unity engine stand-in (UnityEngine): the running scene's bookkeeping (root objects, live scripts, pending destroys, delayed calls).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scene
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly HashSet<GameObject> s_RootSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        static readonly List<Object> s_PendingDestroys = new List<Object>();

        class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
        }

        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

        internal static void AddRoot(GameObject go)
        {
            if (!go.m_IsAsset && s_RootSet.Add(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (s_RootSet.Remove(go)) s_Roots.Remove(go);
        }

        internal static GameObject[] Roots() { return s_Roots.ToArray(); }

        internal static void ScheduleDestroy(Object obj) { s_PendingDestroys.Add(obj); }

        // destroys what Destroy asked for during the frame (and what their OnDestroy asks for)
        internal static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object[] due = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed. Destroy the game object instead.");
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null) Lifecycle.Retire(mb);
                c.m_GameObject.m_Components.Remove(c);
            }
            obj.m_Destroyed = true;
        }

        // OnDisable then OnDestroy for the scripts of the tree, then it leaves the scene
        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree) g.m_Destroying = true;
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_Live)
                    {
                        mb.m_Live = false;
                        Lifecycle.Call(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && !mb.m_Destroyed) Lifecycle.Retire(mb);
                }
            }
            Transform t = go.transform;
            if ((object)t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else RemoveRoot(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_Children) CollectTree(child.m_GameObject, tree);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            s_Invokes.Add(new PendingInvoke { Owner = owner, Method = method, Time = UnityEngine.Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(p => ReferenceEquals(p.Owner, owner) && (method == null || p.Method == method));
        }

        // calls the delayed methods that are due
        internal static void RunInvokes()
        {
            foreach (PendingInvoke p in s_Invokes.ToArray())
            {
                if (p.Time > UnityEngine.Time.time || !s_Invokes.Contains(p)) continue;
                s_Invokes.Remove(p);
                if (p.Owner.m_Destroyed) continue;
                if (!Lifecycle.Call(p.Owner, p.Method)) Debug.LogError("Trying to Invoke method: " + p.Owner.GetType().Name + "." + p.Method + " couldn't be called.");
            }
        }

        // drops the scripts of destroyed objects from the frame lists
        internal static void Compact()
        {
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_Roots.RemoveAll(go => go.m_Destroyed && s_RootSet.Remove(go));
        }
    }
}
