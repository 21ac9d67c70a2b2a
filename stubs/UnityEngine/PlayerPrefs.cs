// Stand-in for UnityEngine's PlayerPrefs (Unity is not available here): keys kept in
// PlayerPrefs.json under Application.persistentDataPath, so they outlive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedPath;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                // Values are read again from disk whenever Application.persistentDataPath has
                // changed since the last read, so setting that path switches to another store.
                var path = FilePath;
                if (path == loadedPath) return values;
                loadedPath = path;
                values.Clear();
                if (File.Exists(path))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(path));
                    foreach (var p in doc.RootElement.EnumerateObject())
                    {
                        var v = p.Value.EnumerateObject().GetEnumerator();
                        if (!v.MoveNext()) continue;
                        var kind = v.Current;
                        values[p.Name] = kind.Name == "int" ? kind.Value.GetInt32() : kind.Name == "float" ? kind.Value.GetSingle() : (object)kind.Value.GetString();
                    }
                }
                return values;
            }
        }

        static void Write()
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using var stream = File.Create(path);
            using var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
            w.WriteStartObject();
            foreach (var kv in values)
            {
                w.WriteStartObject(kv.Key);
                if (kv.Value is int i) w.WriteNumber("int", i);
                else if (kv.Value is float f) w.WriteNumber("float", f);
                else w.WriteString("string", (string)kv.Value);
                w.WriteEndObject();
            }
            w.WriteEndObject();
        }

        /// <summary>
        /// Every change rewrites the whole file at once; Unity keeps changes in memory until Save
        /// or quitting.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        public static void Save()
        {
            _ = Values;
            Write();
        }
    }
}
