using System;
using System.Reflection;
using UnityEngine;

namespace xGameUtility
{
    /// <summary>
    /// Binds the data component XDataName on a game object to its script Name: the script is
    /// added when missing, and takes the data component's public field values of the same name.
    /// </summary>
    public class CodeUpdateManager : SingletonMonoBehavior<CodeUpdateManager>
    {
        private const string XDATA_PREFIX = "XData";

        public void bind(string strXDataName, GameObject go)
        {
            if (go == null || !strXDataName.StartsWith(XDATA_PREFIX, StringComparison.Ordinal))
            {
                return;
            }

            string strScriptName = strXDataName.Substring(XDATA_PREFIX.Length);
            Component script = go.GetComponent(strScriptName);
            if (script == null)
            {
                script = go.AddComponent(strScriptName);
                if (script == null)
                {
                    return;
                }
            }

            Component data = go.GetComponent(strXDataName);
            if (data == null)
            {
                return;
            }
            FieldInfo[] fields = data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < fields.Length; ++i)
            {
                FieldInfo target = script.GetType().GetField(fields[i].Name, BindingFlags.Public | BindingFlags.Instance);
                if (target != null && target.FieldType.IsAssignableFrom(fields[i].FieldType))
                {
                    target.SetValue(script, fields[i].GetValue(data));
                }
            }
        }
    }
}
