/*
 * Copies a RECORD's attributes onto a CharactorData by reflection. Both entry points pass each
 * attribute's name and text to _SetValue. _SetValue first looks for a public writable instance
 * property of that name on the runtime type and converts the text with _TryConvert. Only when no
 * such property exists does it read the name as an EACTORDATA member, and only for a
 * DynamicCharactorData. Text that fails to convert is dropped, so the target keeps its earlier
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;

namespace selneRo.Generic.Assets.Scripts.Utility
{
    /// <summary>
    /// Fills an actor's static data from one RECORD of its table. Each attribute sets the property
    /// of the same name; on a hero an attribute named after an EACTORDATA id (ACTORDATA2101 ...)
    /// sets that base value. Other attributes are left out.
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// Separators of an id list such as KeyExtraData="21101|21102|21103".
        /// </summary>
        private static readonly char[] LIST_SPLIT = new char[] { '|', ',' };

        public static void InitFromXML(CharactorData data, XmlNode node)
        {
            // With no node or no attributes nothing is set, and the data is left as it was.
            if (data == null || node == null || node.Attributes == null)
            {
                return;
            }
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                _SetValue(data, node.Attributes[i].Name, node.Attributes[i].Value);
            }
        }

        /// <summary>
        /// The reader stands on a RECORD element and is left on it.
        /// </summary>
        public static void InitFromXMLReader(CharactorData data, XmlReader reader)
        {
            if (data == null || reader == null || !reader.MoveToFirstAttribute())
            {
                return;
            }
            do
            {
                _SetValue(data, reader.Name, reader.Value);
            }
            while (reader.MoveToNextAttribute());
            // Moves the reader from the last attribute back to the element, so the caller's next
            // read continues from the RECORD.
            reader.MoveToElement();
        }

        private static void _SetValue(CharactorData data, string name, string value)
        {
            PropertyInfo property = data.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite)
            {
                object converted;
                if (_TryConvert(value, property.PropertyType, out converted))
                {
                    property.SetValue(data, converted, null);
                }
                // Returns even when conversion fails, so a name that matches a property never
                // reaches the actor data path.
                return;
            }

            DynamicCharactorData dynamicData = data as DynamicCharactorData;
            CharactorDataDefine.EACTORDATA dataType;
            int dataValue;
            // IsDefined is needed because Enum.TryParse also accepts numeric text and comma lists
            // of names, and these can give values that no member has. The value must be an
            // invariant-culture integer, so "12.5" is dropped.
            if (dynamicData != null && Enum.TryParse(name, out dataType) && Enum.IsDefined(typeof(CharactorDataDefine.EACTORDATA), dataType)
                && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out dataValue))
            {
                dynamicData.SetData(dataType, dataValue);
            }
        }

        private static bool _TryConvert(string value, Type type, out object result)
        {
            result = null;
            // Null becomes empty, and trimming lets " 5 " parse.
            value = value == null ? string.Empty : value.Trim();
            if (type == typeof(string))
            {
                result = value;
                return true;
            }
            // "21101|21102,x|" gives [21101, 21102]: bad items are skipped and empty text gives an
            // empty list, so a list always succeeds.
            if (type == typeof(List<int>))
            {
                List<int> list = new List<int>();
                string[] items = value.Split(LIST_SPLIT, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < items.Length; i++)
                {
                    int item;
                    if (int.TryParse(items[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out item))
                    {
                        list.Add(item);
                    }
                }
                result = list;
                return true;
            }
            // Empty text fails for every other type, which leaves the property unchanged rather
            // than setting a default.
            if (value.Length == 0)
            {
                return false;
            }
            if (type.IsEnum)
            {
                try
                {
                    // Names match in any case. Numeric text such as "5" also parses, even when no
                    // member has that value.
                    result = Enum.Parse(type, value, true);
                    return true;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            if (type == typeof(bool))
            {
                int number;
                // "0" gives false and any other integer gives true, for example "2". Text that is
                // not a number falls back to "true" or "false" in any case.
                if (int.TryParse(value, out number))
                {
                    result = number != 0;
                    return true;
                }
                bool parsedBool;
                if (bool.TryParse(value, out parsedBool))
                {
                    result = parsedBool;
                    return true;
                }
                return false;
            }
            try
            {
                // The invariant culture makes "1.5" read with a decimal point. Putting "1.5" into
                // an int property, or using a type that cannot be converted, throws and returns
                // false.
                result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }
    }
}
