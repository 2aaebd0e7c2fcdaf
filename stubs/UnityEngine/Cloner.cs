// Part of the Unity engine stand-in (UnityEngine): Instantiate's deep copy of an object tree, copying the components'
// serialized fields (public or [SerializeField]) and re-pointing references inside the copied tree to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate first builds the copied tree as a detached template, mapping each source object
    /// to its copy. It then copies the fields of every non-Transform component through that map, so
    /// references into the source tree point at the copies. Only then is the root placed, added to
    /// the scene and activated. Objects outside the tree stay shared, and an object that is neither
    /// a GameObject nor a component is copied field by field on its own.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 7;

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceGo == null && (object)sourceComponent == null) return CloneAsset(original);
            if ((object)sourceGo == null) sourceGo = sourceComponent.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(sourceGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            copy.m_Name = sourceGo.m_Name + "(Clone)";
            Transform t = copy.transform;
            t.m_LocalScale = sourceGo.transform.m_LocalScale;
            t.m_LocalPosition = sourceGo.transform.position;
            t.m_LocalRotation = sourceGo.transform.rotation;
            copy.m_IsAsset = false;
            Scene.AddRoot(copy);
            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Lifecycle.UpdateActivation(copy);
            return (object)sourceComponent != null ? map[sourceComponent] : copy;
        }

        // the GameObjects and components of the tree, built as a template (no lifecycle) until done
        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.m_Name);
            copy.m_IsAsset = true;
            Scene.RemoveRoot(copy);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            Transform st = source.transform;
            Transform ct = copy.transform;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject childCopy = CopyTree(child.m_GameObject, map);
                childCopy.m_IsAsset = false;
                childCopy.transform.m_Parent = ct;
                ct.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        // a copy of a non-scene object (a material, a texture ...)
        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            Behaviour b = source as Behaviour;
            if ((object)b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!engine && !(IsSerialized(f) && IsSerializable(f.FieldType))) continue;
                    f.SetValue(copy, Copy(f.GetValue(source), map, engine, 0));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool IsSerializable(Type t)
        {
            // Any struct, and Lists or arrays whose elements are themselves collections, count as
            // serializable here, while Unity serializes only its own and [Serializable] structs
            // and no nested collections.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        // a field value for the copy: engine objects re-pointed into the copied tree, collections and
        // serializable classes copied member by member
        static object Copy(object value, Dictionary<Object, Object> map, bool engine, int depth)
        {
            // A null field value stays null in the copy, while Unity's serializer gives a
            // serialized field of a [Serializable] class a new instance instead of null.
            if (value == null) return null;
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string) || depth >= MaxDepth) return value;
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array a = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) a.SetValue(Copy(array.GetValue(i), map, engine, depth + 1), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Copy(item, map, engine, depth + 1));
                return list;
            }
            if (engine && value is IDictionary)
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)value) dict[e.Key] = Copy(e.Value, map, engine, depth + 1);
                return dict;
            }
            if (IsSerializable(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(t, true);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(Fields))
                    {
                        if (f.IsInitOnly || f.IsLiteral || !IsSerialized(f) || !IsSerializable(f.FieldType)) continue;
                        f.SetValue(copy, Copy(f.GetValue(value), map, engine, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
