// Part of the Unity engine stand-in (UnityEngine): turns a view file's attribute text into a value of a member's type
// (see PrefabLoader for the rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    internal static class TextValue
    {
        internal static object Parse(string text, Type type, GameObject root)
        {
            text = text.Trim();
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type.IsEnum) return Enum.Parse(type, text.Replace('|', ','), true);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2)) { float[] f = Floats(text, 2); return new Vector2(f[0], f[1]); }
            if (type == typeof(Vector3)) { float[] f = Floats(text, 3); return new Vector3(f[0], f[1], f[2]); }
            if (type == typeof(Vector4)) { float[] f = Floats(text, 4); return new Vector4(f[0], f[1], f[2], f[3]); }
            if (type == typeof(Quaternion)) { float[] f = Floats(text, 4); return new Quaternion(f[0], f[1], f[2], f[3]); }
            if (type == typeof(Rect)) { float[] f = Floats(text, 4); return new Rect(f[0], f[1], f[2], f[3]); }
            if (type == typeof(Color))
            {
                float[] f = Floats(text, 4, 1f);
                return new Color(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(Color32))
            {
                float[] f = Floats(text, 4, 255f);
                return new Color32((byte)f[0], (byte)f[1], (byte)f[2], (byte)f[3]);
            }
            if (type == typeof(GameObject) || type == typeof(Transform) || typeof(Component).IsAssignableFrom(type))
            {
                if (text.Length == 0) return null;
                Transform t = Resolve(root, text);
                if ((object)t == null) throw new ArgumentException("no object at the path '" + text + "'");
                if (type == typeof(GameObject)) return t.gameObject;
                if (type == typeof(Transform)) return t;
                return t.gameObject.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return text.Length == 0 ? null : Resources.Load(text, type);
            if (type.IsArray)
            {
                string[] items = Items(text);
                Array a = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Parse(items[i], type.GetElementType(), root), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type item = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string s in Items(text)) list.Add(Parse(s, item, root));
                return list;
            }
            throw new NotSupportedException("a value of type " + type.Name + " can not be written as text");
        }

        // "." is the root; otherwise a slash path of child names below the root
        static Transform Resolve(GameObject root, string path)
        {
            if (path == ".") return root.transform;
            if (path.StartsWith("./", StringComparison.Ordinal)) path = path.Substring(2);
            return root.transform.Find(path);
        }

        static string[] Items(string text)
        {
            if (text.Length == 0) return new string[0];
            return text.Split(';');
        }

        // comma-separated floats; missing trailing values take the filler
        static float[] Floats(string text, int count, float filler = 0f)
        {
            string[] parts = text.Split(',');
            float[] f = new float[count];
            for (int i = 0; i < count; i++)
            {
                f[i] = i < parts.Length && parts[i].Trim().Length > 0 ? float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture) : filler;
            }
            return f;
        }
    }
}
