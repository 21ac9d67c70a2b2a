// Stand-in for UnityEngine's Resources (Unity is not available here): prefabs and assets that the
// start registers by path, and data assets read from JSON files under Resources.Root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<(string path, Object asset)> registered = new List<(string, Object)>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Renames the asset to the last part of the path and replaces an earlier entry with the
        /// same path and type.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            registered.RemoveAll(r => r.path == path && r.asset.GetType() == asset.GetType());
            registered.Add((path, asset));
        }

        internal static void Clear()
        {
            registered.Clear();
            cache.Clear();
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// Finds only registered objects, ScriptableObject subclasses stored as .json under Root,
        /// and TextAssets from .json or .txt files; anything else gives null, while Unity loads any
        /// asset kind.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            foreach (var (p, asset) in registered)
                if (p == path && type.IsInstanceOfType(asset) && asset) return asset;
            var key = path + "|" + type.FullName;
            if (cache.TryGetValue(key, out var cached)) return cached;
            Object loaded = null;
            var file = Path.Combine(Root, path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && !type.IsAbstract)
            {
                if (File.Exists(file + ".json"))
                {
                    loaded = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), loaded);
                }
            }
            else if (type == typeof(TextAsset))
            {
                var found = new[] { file + ".json", file + ".txt" }.FirstOrDefault(File.Exists);
                if (found != null) loaded = new TextAsset(File.ReadAllText(found));
            }
            if (loaded == null) return null;
            loaded.name = path.Substring(path.LastIndexOf('/') + 1);
            return cache[key] = loaded;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var result = new List<T>();
            foreach (var (p, asset) in registered)
                if ((path == "" || p == path || p.StartsWith(path + "/")) && asset is T t && asset) result.Add(t);
            var dir = Path.Combine(Root, path);
            bool json = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && typeof(T) != typeof(ScriptableObject) && !typeof(T).IsAbstract;
            if ((json || typeof(T) == typeof(TextAsset)) && Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories)
                    .Where(f => f.EndsWith(".json") || (!json && f.EndsWith(".txt")))
                    .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
                    .Select(f => f.Substring(0, f.LastIndexOf('.')))
                    .Distinct().OrderBy(f => f, StringComparer.Ordinal);
                foreach (var f in files)
                    if (Load(f, typeof(T)) is T t && !result.Contains(t)) result.Add(t);
            }
            return result.ToArray();
        }
    }
}
