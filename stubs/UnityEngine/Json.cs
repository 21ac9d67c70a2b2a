// Stand-in for UnityEngine's JsonUtility and its serialization field rules (Unity is not available
// here); the same rules drive Object.Instantiate's copy of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

#pragma warning disable SYSLIB0050 // Unity's field rules use the [Serializable] / [NonSerialized] flags.
namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] stops = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(ValueType) };

        // Public or [SerializeField] instance fields, not [NonSerialized], readonly or const, of a
        // type Unity serializes; base class fields first.
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var fields)) return fields;
            var chain = new List<Type>();
            for (var t = type; t != null && !stops.Contains(t); t = t.BaseType) chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && !f.IsLiteral && Serializable(f.FieldType))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return Element(t);
        }

        static bool Element(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsGenericTypeDefinition || t.IsAbstract || t.IsInterface || t.IsPointer) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static object NewDefault(Type t) => t == typeof(string) ? "" : t.IsValueType ? Activator.CreateInstance(t) : t.IsArray || IsList(t) || typeof(Object).IsAssignableFrom(t) ? null : NewInstance(t);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // Deep copy of a serialized value; UnityEngine.Object references go through remap.
        internal static object Copy(object value, Type type, Func<Object, Object> remap, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return remap(o);
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (type.IsArray || IsList(type))
            {
                var et = ElementType(type);
                var src = (IList)value;
                IList dst = type.IsArray ? Array.CreateInstance(et, src.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < src.Count; i++)
                {
                    var v = Copy(src[i], et, remap, depth + 1);
                    if (type.IsArray) dst[i] = v; else dst.Add(v);
                }
                return dst;
            }
            if (depth > 10) return null;
            var copy = NewInstance(value.GetType());
            foreach (var f in Fields(value.GetType()))
                f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, remap, depth + 1));
            return copy;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, options)) WriteObject(w, obj, 0);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Serialization.NewInstance(type);
            ReadObject(Parse(json), obj, 0);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            ReadObject(Parse(json), objectToOverwrite, 0);
        }

        static JsonElement Parse(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                return doc.RootElement.Clone();
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        /// <summary>
        /// Object references, and arrays or lists of them, are left out of the JSON here and left
        /// untouched on read; Unity writes each such reference as an object holding its instance
        /// ID.
        /// </summary>
        static bool Skipped(Type t) => typeof(Object).IsAssignableFrom(t) ||
            ((t.IsArray || Serialization.IsList(t)) && typeof(Object).IsAssignableFrom(Serialization.ElementType(t)));

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth <= 10)
                foreach (var f in Serialization.Fields(obj.GetType()))
                {
                    if (Skipped(f.FieldType)) continue;
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.FieldType, f.GetValue(obj), depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsArray || Serialization.IsList(t))
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (var item in (IList)v) WriteValue(w, Serialization.ElementType(t), item, depth + 1);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Serialization.NewInstance(t), depth + 1);
        }

        static void ReadObject(JsonElement e, object obj, int depth)
        {
            if (depth > 10) return;
            foreach (var f in Serialization.Fields(obj.GetType()))
            {
                if (Skipped(f.FieldType) || !e.TryGetProperty(f.Name, out var p)) continue;
                if (TryRead(p, f.FieldType, f.GetValue(obj), depth, out var v)) f.SetValue(obj, v);
            }
        }

        static bool TryRead(JsonElement e, Type t, object current, int depth, out object value)
        {
            value = null;
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    if (t != typeof(string)) return false;
                    value = e.GetString();
                    return true;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (t != typeof(bool)) return false;
                    value = e.GetBoolean();
                    return true;
                case JsonValueKind.Number:
                    if (t.IsEnum) { value = Enum.ToObject(t, e.TryGetInt64(out var l) ? l : (long)e.GetDouble()); return true; }
                    if (!t.IsPrimitive || t == typeof(bool)) return false;
                    if (t == typeof(float)) value = (float)e.GetDouble();
                    else if (t == typeof(double)) value = e.GetDouble();
                    else value = Convert.ChangeType(e.TryGetInt64(out var n) ? n : (long)e.GetDouble(), t);
                    return true;
                case JsonValueKind.Array:
                    if (!t.IsArray && !Serialization.IsList(t)) return false;
                    var et = Serialization.ElementType(t);
                    var items = new List<object>();
                    foreach (var item in e.EnumerateArray())
                        items.Add(TryRead(item, et, null, depth + 1, out var iv) ? iv : Serialization.NewDefault(et));
                    IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                        if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                    value = list;
                    return true;
                case JsonValueKind.Object:
                    if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || Serialization.IsList(t)) return false;
                    value = current ?? Serialization.NewInstance(t);
                    ReadObject(e, value, depth + 1);
                    return true;
                default:
                    return false;
            }
        }
    }
}
