using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace xGameEngine.TriggerEvent
{
    /// <summary>
    /// Reads typed attribute values of the trigger tables; a missing or bad value reads as 0.
    /// </summary>
    internal static class XmlValue
    {
        public static string Str(XmlNode node, string name)
        {
            XmlAttribute attr = node.Attributes != null ? node.Attributes[name] : null;
            return attr != null ? attr.Value : null;
        }

        public static int Int(XmlNode node, string name)
        {
            int value;
            return int.TryParse(Str(node, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static float Float(XmlNode node, string name)
        {
            float value;
            return float.TryParse(Str(node, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        // "1;2;3" (commas also accepted)
        public static List<int> IntList(XmlNode node, string name)
        {
            List<int> list = new List<int>();
            string text = Str(node, name);
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            string[] parts = text.Split(new char[] { ';', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                int value;
                if (int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    list.Add(value);
                }
            }
            return list;
        }
    }
}
