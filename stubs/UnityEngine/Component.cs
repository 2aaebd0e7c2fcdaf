// Stand-in for Unity's Component (UnityEngine): a part attached to a GameObject, with the lookups and messages it forwards to it.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds only its owning GameObject: tag checks, component lookups, messages and the legacy
    /// shortcuts all pass through to it, and the name lives on the GameObject once one is attached,
    /// else in the object's own field.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        internal override string GetName() { return (object)m_GameObject != null ? m_GameObject.name : m_Name; }

        internal override void SetName(string value)
        {
            if ((object)m_GameObject != null) m_GameObject.name = value;
            else m_Name = value;
        }

        // the legacy shortcuts to a sibling component
        public Animation animation { get { return m_GameObject.animation; } }
        public AudioSource audio { get { return m_GameObject.audio; } }
        public Collider collider { get { return m_GameObject.collider; } }
        public Camera camera { get { return m_GameObject.camera; } }
        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }

        // the legacy form of the GameObject's active state
        public bool active
        {
            get { return m_GameObject.active; }
            set { m_GameObject.active = value; }
        }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, null, options); }
    }
}
