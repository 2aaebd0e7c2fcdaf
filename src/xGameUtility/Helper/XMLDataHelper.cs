/*
 * Reads typed values from XML attributes, either from an XmlNode or from the element an XmlReader
 * stands on. Both paths find the attribute text and pass it to _Parse, which converts it according
 * to T. Any other failure to convert is not caught here.
 */
using System;
using System.Globalization;
using System.Xml;

namespace xGameUtility.Helper
{
    /// <summary>
    /// Reads config attributes. The default's type decides the conversion, and a missing,
    /// empty or unreadable attribute gives the default.
    /// </summary>
    public static class XMLDataHelper
    {
        public static T Parse<T>(XmlNode node, string strAttribute, T defaultValue)
        {
            if (node == null || node.Attributes == null)
            {
                return defaultValue;
            }

            XmlAttribute attribute = node.Attributes[strAttribute];
            if (attribute == null)
            {
                return defaultValue;
            }

            return _Parse(attribute.Value, defaultValue);
        }

        /// <summary>
        /// The same read from the element an XmlReader stands on.
        /// </summary>
        public static T Parse<T>(XmlReader node, string strAttribute, T defaultValue)
        {
            string strValue = node == null ? null : node.GetAttribute(strAttribute);
            if (strValue == null)
            {
                return defaultValue;
            }
            return _Parse(strValue, defaultValue);
        }

        private static T _Parse<T>(string strValue, T defaultValue)
        {
            // A string T gets the text as it stands, untrimmed, so an empty attribute gives ""
            // rather than the default.
            if (typeof(T) == typeof(string))
            {
                return (T)(object)strValue;
            }
            if (string.IsNullOrEmpty(strValue))
            {
                return defaultValue;
            }

            try
            {
                // Invariant culture makes "1.5" read as 1.5 on any machine; "300" as a byte
                // overflows and yields the default.
                return (T)Convert.ChangeType(strValue.Trim(), typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
