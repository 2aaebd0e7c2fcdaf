// Stand-in for Unity's Shader (UnityEngine): a named placeholder; Shader.Find makes one per name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_ByName = new Dictionary<string, Shader>();

        Shader() { }

        public static Shader Find(string name)
        {
            Shader s;
            if (!s_ByName.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.m_Name = name;
                s_ByName[name] = s;
            }
            return s;
        }
    }
}
