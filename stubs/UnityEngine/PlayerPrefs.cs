// Stand-in for Unity's PlayerPrefs (UnityEngine): int/float/string settings by key, kept in
// <persistentDataPath>/PlayerPrefs.txt (read at first use, written by Save and when the host shuts down).
// File format: one setting a line, "kind<TAB>key<TAB>value", kind i/f/s; \t, \n and \\ escaped in key and value.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void Save()
        {
            if (s_Values == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> e in s_Values)
            {
                string kind = e.Value is int ? "i" : e.Value is float ? "f" : "s";
                string value = e.Value is float ? ((float)e.Value).ToString("R", CultureInfo.InvariantCulture) : e.Value.ToString();
                sb.Append(kind).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                if (parts[0] == "i") s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else s_Values[key] = value;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}
