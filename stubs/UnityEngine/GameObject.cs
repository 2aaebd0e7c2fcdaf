// Stand-in for Unity's GameObject (UnityEngine): a named, tagged object of the scene tree holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;            // a template (prefab) root: no lifecycle, not in the scene
        internal bool m_DontDestroyOnLoad;
        internal bool m_Destroying;
        string m_Tag = "Untagged";
        int m_Layer;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Transform = new Transform();
            Attach(m_Transform);
            Scene.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        // a flag for the editor's static batching; nothing here
        public bool isStatic { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, with null turned into Untagged, whereas Unity throws when
            // the tag is not defined in the project.
            set { m_Tag = value ?? "Untagged"; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any number is stored here, whereas Unity accepts only layers 0 to 31 and logs an
            // error for any other value.
            set { m_Layer = value; }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        // the legacy form of activeInHierarchy / SetActive
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        // active in the running scene (not part of a template)
        internal bool ActiveInScene { get { return activeInHierarchy && !m_Transform.root.m_GameObject.m_IsAsset; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Lifecycle.UpdateActivation(this);
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        // the legacy shortcuts to a component of this object
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && ActiveInScene) Lifecycle.Awake(mb);
            return c;
        }

        // the type is found by its name across the loaded assemblies
        public Component AddComponent(string className)
        {
            Type t = TypeFinder.Find(className);
            if (t == null || !typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogError("AddComponent: script '" + className + "' can not be found");
                return null;
            }
            return AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), false, true, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), includeInactive, false, found);
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, includeInactive, false, found);
            return found.ToArray();
        }

        // depth first: this object's components, then each child's
        static void Collect<T>(GameObject go, Type type, bool includeInactive, bool selfOnly, List<T> found)
        {
            if (!selfOnly && !includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add((T)(object)c);
            }
            if (selfOnly) return;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Collect(child.m_GameObject, type, includeInactive, false, found);
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // calls the named method on every script of this object
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Lifecycle.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // calls the named method on every script of this object and of each of its ancestors
        internal void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                received |= Lifecycle.Send(t.m_GameObject, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // calls the named method on every script of this object and of its active descendants
        internal void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy) return false;
            bool received = Lifecycle.Send(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                received |= Broadcast(child.m_GameObject, methodName, parameter);
            }
            return received;
        }

        // an active object by name, or by a slash path of names ending at it ("/Root/Child" from a root)
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (GameObject root in Scene.Roots())
            {
                GameObject found = FindByPath(root, parts, rooted);
                if ((object)found != null) return found;
            }
            return null;
        }

        static GameObject FindByPath(GameObject go, string[] parts, bool rooted)
        {
            if (!go.m_ActiveSelf) return null;
            if (go.m_Name == parts[parts.Length - 1])
            {
                Transform t = go.m_Transform.m_Parent;
                int i = parts.Length - 2;
                while (i >= 0 && (object)t != null && t.m_GameObject.m_Name == parts[i])
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i < 0 && (!rooted || (object)t == null)) return go;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject found = FindByPath(child.m_GameObject, parts, rooted);
                if ((object)found != null) return found;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that no active object carries, whether defined or not, gives an empty array here,
        /// whereas Unity throws for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in Scene.Roots()) CollectTagged(root, tag, found);
            return found.ToArray();
        }

        static void CollectTagged(GameObject go, string tag, List<GameObject> found)
        {
            if (!go.m_ActiveSelf) return;
            if (go.m_Tag == tag) found.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTagged(child.m_GameObject, tag, found);
        }
    }
}
