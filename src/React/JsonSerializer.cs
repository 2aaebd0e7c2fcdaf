/*
 * Encode walks the object graph recursively through _Write into a UTF-8 stream, while Decode
 * parses the text with JsonDocument and hands the root to _Read. _Read chooses a reader by the
 * json value kind, and each reader converts toward the requested type, which is refined by
 * "__type" on objects and passed down as field, element or value types. Both directions share two
 * static caches, one of serialized fields per type and one of type names already resolved. Any
 * decode error is logged and the whole call returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace React
{
    /// <summary>
    /// Writes objects as json and reads them back: a class object is a json object of its
    /// serialized fields (public, or marked SerializeField, and not NonSerialized) with its type
    /// name under "__type", so a node tree decodes into the node classes it was made of; lists and
    /// arrays are json arrays, string-keyed dictionaries json objects, enums their member names.
    /// Decoding to a known type uses that type where the json names none; an object with no type
    /// decodes untyped to a Dictionary&lt;string, object&gt;.
    /// </summary>
    public static class JsonSerializer
    {
        /// <summary>
        /// The "__type" property holds the class's full name, and the dictionary reader skips it.
        /// </summary>
        private const string TYPE_KEY = "__type";

        /// <summary>
        /// DeclaredOnly limits each level to its own fields, because _GetFields walks the base
        /// types itself; inherited fields are therefore listed once.
        /// </summary>
        private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Maps a type name to its Type, storing null as well, so a name that no loaded assembly
        /// has is searched only once.
        /// </summary>
        private static readonly Dictionary<string, Type> s_dicTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Maps a type to its serialized fields in base-first order; _GetFields fills it on the
        /// first use.
        /// </summary>
        private static readonly Dictionary<Type, List<FieldInfo>> s_dicFields = new Dictionary<Type, List<FieldInfo>>();

        public static string Encode(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Disposing the writer flushes it, so the stream is read only after this block
                // ends.
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    _Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static object Decode(string json)
        {
            return _Decode(json, typeof(object));
        }

        public static T Decode<T>(string json)
        {
            object value = _Decode(json, typeof(T));
            // A null or mismatched result becomes default(T). For example, Decode<int>("\"x\"")
            // fails in ChangeType, the error is logged, and the call returns 0.
            return value is T ? (T)value : default(T);
        }

        private static object _Decode(string json, Type type)
        {
            // Null or empty text returns null without logging.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return _Read(doc.RootElement, type);
                }
            }
            catch (Exception e)
            {
                // An error anywhere in the tree aborts the whole decode, so no partly filled
                // object is returned.
                Debug.LogError("JsonSerializer: cannot decode " + type.Name + ": " + e.Message);
                return null;
            }
        }

        /************************/
        /*   Writing            */
        /************************/

        private static void _Write(Utf8JsonWriter writer, object obj)
        {
            if (obj == null)
            {
                writer.WriteNullValue();
                return;
            }
            Type type = obj.GetType();
            // A char is written as a one-character string, and _ReadString reads back its first
            // character.
            if (obj is string || obj is char)
            {
                writer.WriteStringValue(obj.ToString());
            }
            else if (obj is bool)
            {
                writer.WriteBooleanValue((bool)obj);
            }
            else if (type.IsEnum)
            {
                // Enums are written by member name; _ReadString parses names ignoring case, and
                // _ReadNumber also accepts numeric values.
                writer.WriteStringValue(obj.ToString());
            }
            else if (obj is float || obj is double || obj is decimal)
            {
                // Float, double and decimal are all written as double, so a decimal keeps only
                // double precision.
                writer.WriteNumberValue(Convert.ToDouble(obj, CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive)
            {
                // A ulong is written separately because values above long.MaxValue would overflow
                // Convert.ToInt64.
                if (obj is ulong)
                    writer.WriteNumberValue((ulong)obj);
                else
                    writer.WriteNumberValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            }
            else if (obj is IDictionary)
            {
                // Dictionaries are tested before IEnumerable because they are enumerable too and
                // would otherwise be written as arrays of entries. Their keys become
                // invariant-culture strings.
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)obj)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    _Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (obj is IEnumerable)
            {
                // Strings were handled above, so they never reach this branch as character
                // sequences.
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)obj)
                {
                    _Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStartObject();
                // Structs carry no type name, so they decode only through the declared type; a
                // Vector3, for example, becomes {"x":..,"y":..,"z":..}.
                if (!type.IsValueType)
                {
                    writer.WriteString(TYPE_KEY, type.FullName);
                }
                foreach (FieldInfo field in _GetFields(type))
                {
                    writer.WritePropertyName(field.Name);
                    _Write(writer, field.GetValue(obj));
                }
                writer.WriteEndObject();
            }
        }

        /************************/
        /*   Reading            */
        /************************/

        private static object _Read(JsonElement element, Type type)
        {
            if (type == null)
            {
                type = typeof(object);
            }
            // A Nullable<int> target is read as int.
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                type = underlying;
            }
            switch (element.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    // A null for a value type becomes its default, for example 0 for int, so
                    // SetValue on a struct field gets a usable value.
                    return type.IsValueType ? Activator.CreateInstance(type) : null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return _Convert(element.GetBoolean(), type);
                case JsonValueKind.Number:
                    return _ReadNumber(element, type);
                case JsonValueKind.String:
                    return _ReadString(element.GetString(), type);
                case JsonValueKind.Array:
                    return _ReadArray(element, type);
                default:
                    return _ReadObject(element, type);
            }
        }

        private static object _ReadNumber(JsonElement element, Type type)
        {
            // An untyped number becomes long when it is integral and double otherwise: 3 reads as
            // 3L, and 3.5 as 3.5.
            if (type == typeof(object))
            {
                long l;
                if (element.TryGetInt64(out l))
                    return l;
                return element.GetDouble();
            }
            if (type.IsEnum)
            {
                // A numeric enum value maps to that underlying value; 2 gives the member whose
                // value is 2.
                return Enum.ToObject(type, element.GetInt64());
            }
            if (type == typeof(ulong))
            {
                return element.GetUInt64();
            }
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
            {
                return _Convert(element.GetDouble(), type);
            }
            // Integer targets are read as long and narrowed by ChangeType, which throws on
            // overflow, such as 300 into byte. Non-integral json such as 2.7 goes through double
            // and rounds to 3 for int.
            long value;
            if (element.TryGetInt64(out value))
            {
                return _Convert(value, type);
            }
            return _Convert(element.GetDouble(), type);
        }

        private static object _ReadString(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(char))
            {
                return string.IsNullOrEmpty(text) ? '\0' : text[0];
            }
            // Other targets are converted from the text, so "12" read into int gives 12.
            return _Convert(text, type);
        }

        private static object _Convert(object value, Type type)
        {
            // An untyped target, or a value that already has the target type, is returned
            // unchanged without going through ChangeType.
            if (type == typeof(object) || type.IsInstanceOfType(value))
            {
                return value;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static object _ReadArray(JsonElement element, Type type)
        {
            // The array is sized from the json length and filled in order, with each item read as
            // the element type.
            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                Array array = Array.CreateInstance(itemType, element.GetArrayLength());
                int index = 0;
                foreach (JsonElement item in element.EnumerateArray())
                {
                    array.SetValue(_Read(item, itemType), index++);
                }
                return array;
            }
            Type listType = type;
            Type elementType = typeof(object);
            // Both object and any interface target are filled as a List<object>.
            if (type == typeof(object) || type.IsInterface)
            {
                listType = typeof(List<object>);
            }
            // A generic list with one type argument, such as List<int>, reads its items as that
            // type; other list classes read items as object.
            if (listType.IsGenericType && listType.GetGenericArguments().Length == 1)
            {
                elementType = listType.GetGenericArguments()[0];
                if (listType.IsInterface)
                {
                    listType = typeof(List<>).MakeGenericType(elementType);
                }
            }
            // The cast throws when the target is not a list, and _Decode then logs the error and
            // returns null.
            IList list = (IList)Activator.CreateInstance(listType);
            foreach (JsonElement item in element.EnumerateArray())
            {
                list.Add(_Read(item, elementType));
            }
            return list;
        }

        private static object _ReadObject(JsonElement element, Type type)
        {
            JsonElement typeName;
            if (element.TryGetProperty(TYPE_KEY, out typeName) && typeName.ValueKind == JsonValueKind.String)
            {
                Type named = _FindType(typeName.GetString());
                // The name overrides the target only when it is assignable to it, so a node field
                // declared as LeafNode decodes into Action or Condition. An unknown or unrelated
                // name leaves the declared type in place.
                if (named != null && type.IsAssignableFrom(named))
                {
                    type = named;
                }
            }

            // Object, dictionary and interface targets are read as dictionaries, and untyped ones
            // become Dictionary<string, object>.
            if (type == typeof(object) || typeof(IDictionary).IsAssignableFrom(type) || type.IsInterface)
            {
                Type dictType = type;
                Type valueType = typeof(object);
                if (type == typeof(object) || type.IsInterface)
                {
                    dictType = typeof(Dictionary<string, object>);
                }
                else if (type.IsGenericType && type.GetGenericArguments().Length == 2)
                {
                    valueType = type.GetGenericArguments()[1];
                }
                IDictionary dict = (IDictionary)Activator.CreateInstance(dictType);
                // Keys pass through _ReadString into the key type, so "5" becomes 5 for a
                // Dictionary<int, T>.
                Type keyType = dictType.IsGenericType ? dictType.GetGenericArguments()[0] : typeof(string);
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    if (property.Name == TYPE_KEY)
                        continue;
                    dict[_ReadString(property.Name, keyType)] = _Read(property.Value, valueType);
                }
                return dict;
            }

            // Passing true allows private parameterless constructors. Fields absent from the json
            // keep the values the constructor gave them.
            object obj = Activator.CreateInstance(type, true);
            List<FieldInfo> fields = _GetFields(type);
            foreach (JsonProperty property in element.EnumerateObject())
            {
                // The field list is searched by exact name, and json properties that match no
                // field, including "__type", are ignored.
                FieldInfo field = fields.Find(f => f.Name == property.Name);
                if (field == null)
                    continue;
                field.SetValue(obj, _Read(property.Value, field.FieldType));
            }
            return obj;
        }

        /************************/
        /*   Types and fields   */
        /************************/

        private static List<FieldInfo> _GetFields(Type type)
        {
            List<FieldInfo> fields;
            if (s_dicFields.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            // Inserting each type at the front orders the chain base-first, so base fields precede
            // derived ones.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(FIELD_FLAGS))
                {
                    // Const and readonly fields are left out in both directions.
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsLiteral || field.IsInitOnly)
                        continue;
                    // Non-public fields are kept only when they are marked SerializeField.
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
                        continue;
                    fields.Add(field);
                }
            }
            s_dicFields[type] = fields;
            return fields;
        }

        private static Type _FindType(string name)
        {
            Type type;
            if (s_dicTypes.TryGetValue(name, out type))
            {
                return type;
            }
            // Type.GetType resolves an unqualified name only in the calling assembly or the core
            // library. Otherwise every loaded assembly is searched in order, and the first match
            // wins.
            type = Type.GetType(name);
            if (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(name);
                    if (type != null)
                        break;
                }
            }
            s_dicTypes[name] = type;
            return type;
        }
    }
}
