// Stand-in for the Unity engine: UnityEngine.JsonUtility, written over System.Text.Json's Utf8JsonWriter and
// JsonDocument with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Turns the serialized fields of a plain [Serializable] object into JSON and back. Fields (not
    /// properties) that are public or [SerializeField] and not readonly or [NonSerialized] are written;
    /// enums are numbers, engine objects are written as {"instanceID":n} and left null on reading.
    /// </summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Unity stops nesting plain classes at this depth, which also ends self-referencing types.
        /// </summary>
        private const int MaxDepth = 10;

        #region writing

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                WriteObject(writer, obj, 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo field in FieldsOf(obj.GetType()))
                {
                    writer.WritePropertyName(field.Name);
                    WriteValue(writer, field.FieldType, field.GetValue(obj), depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object reference = (Object)value;
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", reference == null ? 0 : reference.GetInstanceID());
                writer.WriteEndObject();
                return;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value ?? Array.Empty<object>())
                {
                    WriteValue(writer, element, item, depth);
                }
                writer.WriteEndArray();
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    writer.WriteStringValue((string)value ?? string.Empty);
                    return;
                case TypeCode.Boolean:
                    writer.WriteBooleanValue((bool)value);
                    return;
                case TypeCode.Single:
                    writer.WriteNumberValue((float)value);
                    return;
                case TypeCode.Double:
                    writer.WriteNumberValue((double)value);
                    return;
                case TypeCode.UInt64:
                    writer.WriteNumberValue(Convert.ToUInt64(value));
                    return;
                case TypeCode.Object:
                    WriteObject(writer, value ?? NewInstance(type), depth + 1);
                    return;
                default:
                    // The other integers, char and enums (by their underlying type).
                    writer.WriteNumberValue(Convert.ToInt64(value));
                    return;
            }
        }

        #endregion writing

        #region reading

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        /// <summary>
        /// A new instance (its constructor run) with the fields the JSON names overwritten; missing
        /// fields keep their defaults and unknown keys are ignored. Empty text gives null.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                object result = NewInstance(type);
                ReadFields(document.RootElement, result);
                return result;
            }
        }

        private static void ReadFields(JsonElement json, object target)
        {
            foreach (FieldInfo field in FieldsOf(target.GetType()))
            {
                JsonElement value;
                object read;
                if (json.TryGetProperty(field.Name, out value) && TryRead(value, field.FieldType, field.GetValue(target), out read))
                {
                    field.SetValue(target, read);
                }
            }
        }

        /// <summary>
        /// Reads one value of the given type; false when the JSON does not fit it (the field is then
        /// left as it was).
        /// </summary>
        private static bool TryRead(JsonElement json, Type type, object current, out object result)
        {
            result = null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                return false;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                if (json.ValueKind != JsonValueKind.Array)
                {
                    return false;
                }
                IList items = type.IsArray ? Array.CreateInstance(element, json.GetArrayLength()) : (IList)Activator.CreateInstance(type);
                int index = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    object value;
                    if (!TryRead(item, element, null, out value))
                    {
                        value = element.IsValueType ? Activator.CreateInstance(element) : null;
                    }
                    if (type.IsArray)
                    {
                        items[index++] = value;
                    }
                    else
                    {
                        items.Add(value);
                    }
                }
                result = items;
                return true;
            }
            TypeCode code = Type.GetTypeCode(type);
            if (code == TypeCode.String)
            {
                result = json.ValueKind == JsonValueKind.String ? json.GetString() : null;
                return result != null;
            }
            if (code == TypeCode.Boolean)
            {
                result = json.ValueKind == JsonValueKind.True;
                return json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False;
            }
            if (code == TypeCode.Object)
            {
                if (json.ValueKind != JsonValueKind.Object)
                {
                    return false;
                }
                result = current ?? NewInstance(type);
                ReadFields(json, result);
                return true;
            }
            if (json.ValueKind != JsonValueKind.Number)
            {
                return false;
            }
            if (code == TypeCode.Single || code == TypeCode.Double)
            {
                result = Convert.ChangeType(json.GetDouble(), code);
                return true;
            }
            long whole;
            ulong large;
            object number = json.TryGetInt64(out whole) ? whole : json.TryGetUInt64(out large) ? large : (object)(long)json.GetDouble();
            result = type.IsEnum ? Enum.ToObject(type, number) : Convert.ChangeType(number, code);
            return true;
        }

        #endregion reading

        #region fields

        /// <summary>
        /// The serialized fields, base class first, stopping at the engine's own object types.
        /// </summary>
        private static List<FieldInfo> FieldsOf(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type current = type; current != null && current != typeof(object) && current != typeof(ValueType) && !IsEngineObject(current); current = current.BaseType)
            {
                List<FieldInfo> declared = new List<FieldInfo>();
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null) && IsSerializable(field.FieldType, true))
                    {
                        declared.Add(field);
                    }
                }
                fields.InsertRange(0, declared);
            }
            return fields;
        }

        private static bool IsEngineObject(Type type)
        {
            return type.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(type);
        }

        /// <summary>
        /// Unity's serializable field types: primitives, strings, enums, engine object references,
        /// [Serializable] classes and structs, and one level of array or List of those.
        /// </summary>
        private static bool IsSerializable(Type type, bool collectionAllowed)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return type != typeof(IntPtr) && type != typeof(UIntPtr);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return collectionAllowed && IsSerializable(element, false);
            }
            string space = type.Namespace ?? string.Empty;
            return type.IsSerializable && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
                && !typeof(Delegate).IsAssignableFrom(type) && space != "System" && !space.StartsWith("System.", StringComparison.Ordinal);
        }

        /// <summary>
        /// The element type of a one-dimensional array or a List, else null.
        /// </summary>
        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static object NewInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        #endregion fields
    }
}
