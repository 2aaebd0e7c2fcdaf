// Stand-in for Unity's Object (UnityEngine): the base of engine objects, with Unity's null semantics, Destroy and Instantiate.

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        internal string m_Name = "";
        internal bool m_Destroyed;
        int m_InstanceId = ++s_NextInstanceId;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }

        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return m_InstanceId; }

        // a destroyed object compares equal to null, as in Unity
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return exists != null; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_InstanceId; }

        public override string ToString() { return m_Destroyed ? "null" : GetName() + " (" + GetType().FullName + ")"; }

        // removes the object at the end of the frame (a GameObject with its children and components)
        public static void Destroy(Object obj)
        {
            if ((object)obj == null) return;
            Scene.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null) return;
            Scene.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        // keeps the object's hierarchy when a level loads
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            if ((object)go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }
    }
}
