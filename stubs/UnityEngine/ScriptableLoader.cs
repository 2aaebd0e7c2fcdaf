// Part of the Unity engine stand-in (UnityEngine): reads a data asset (a ScriptableObject) from an XML file.
//
// <path>.asset under a Resources or AssetBundle folder. The root element is named after the asset's class (its simple
// name, or its full name when ambiguous), which must derive from ScriptableObject. On any element:
//   - an attribute sets the object's public or [SerializeField] field (or public property) of that name, read from text
//     as in a view (numbers, bools, enums, vectors, ';'-separated lists of simple values ...);
//   - a child element named after a field holds that field's value: its text, or one element per item of a list or
//     array field, or one element for an object field. An item or object element is named after its class (the
//     member's own type, or a class derived from it) and is read by the same rules.
// Example:
//   <SkillDataObject>
//     <m_listSkill>
//       <SkillModel ID="21110" Name="Strike"><Levels><SkillLevel Level="1" CD="5"/></Levels></SkillModel>
//     </m_listSkill>
//   </SkillDataObject>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static class ScriptableLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Load(string file)
        {
            XElement root = XDocument.Load(file).Root;
            Type type = TypeFinder.Find(root.Name.LocalName);
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("Asset " + file + ": no ScriptableObject class " + root.Name.LocalName);
                return null;
            }
            ScriptableObject asset = (ScriptableObject)Read(root, type, file);
            asset.name = System.IO.Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        static object Read(XElement e, Type declared, string file)
        {
            Type type = declared;
            if (e.Name.LocalName != declared.Name)
            {
                Type named = TypeFinder.Find(e.Name.LocalName);
                if (named != null && declared.IsAssignableFrom(named)) type = named;
            }
            if (!e.HasElements && !e.HasAttributes && (type == typeof(string) || type.IsPrimitive || type.IsEnum || type.IsValueType))
            {
                return TextValue.Parse(e.Value, type, null);
            }
            object target = Activator.CreateInstance(type, true);
            foreach (XAttribute a in e.Attributes())
            {
                Set(target, a.Name.LocalName, file, t => TextValue.Parse(a.Value, t, null));
            }
            foreach (XElement child in e.Elements())
            {
                Set(target, child.Name.LocalName, file, t => Value(child, t, file));
            }
            return target;
        }

        static object Value(XElement e, Type type, string file)
        {
            if (!e.HasElements) return TextValue.Parse(e.Value, type, null);
            if (type.IsArray)
            {
                List<XElement> items = new List<XElement>(e.Elements());
                Array a = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Read(items[i], type.GetElementType(), file), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (XElement item in e.Elements()) list.Add(Read(item, type.GetGenericArguments()[0], file));
                return list;
            }
            foreach (XElement single in e.Elements()) return Read(single, type, file);
            return null;
        }

        // a member of target given as the child element e (a view's component uses the same rule)
        internal static void SetElement(object target, XElement e, string file)
        {
            Set(target, e.Name.LocalName, file, t => Value(e, t, file));
        }

        static void Set(object target, string name, string file, Func<Type, object> value)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                {
                    f.SetValue(target, value(f.FieldType));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite && p.SetMethod.IsPublic)
                {
                    p.SetValue(target, value(p.PropertyType));
                    return;
                }
            }
            Debug.LogWarning("Asset " + file + ": " + target.GetType().Name + " has no settable member " + name);
        }
    }
}
