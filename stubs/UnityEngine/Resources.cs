// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): plain .NET replacement so the game's scripts run
// off-engine. Text comes from files under the project's assets/Resources/ (any extension), a sound from a .wav file
// there as a blank AudioClip; other asset types are blank placeholders, and a GameObject asked for is a blank
// prefab-like asset outside the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return (byte[])data.Clone(); } }
        public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Reset() { cache.Clear(); }

        // GOLF_ASSETS_PATH, else the nearest assets/ holding Resources/ above the program or the current folder.
        internal static string AssetsDir
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GOLF_ASSETS_PATH");
                if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
                foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "assets", "Resources"))) return Path.Combine(d.FullName, "assets");
                return null;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = systemTypeInstance.FullName + "|" + path;
            Object o;
            if (cache.TryGetValue(key, out o) && o) return o;
            var leaf = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = FindFile(path);
                if (file != null) o = file.EndsWith(".wav", StringComparison.OrdinalIgnoreCase) ? new AudioClip() : (Object)new TextAsset(File.ReadAllBytes(file));
            }
            else if (systemTypeInstance == typeof(GameObject)) o = Engine.Prefab(leaf);
            else o = Placeholder(systemTypeInstance);
            if (o == null) return null;
            o.name = leaf;
            return cache[key] = o;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

        static Object Placeholder(Type t)
        {
            if (t.IsAbstract)
                t = Array.Find(t.Assembly.GetTypes(), s => s.IsSubclassOf(t) && !s.IsAbstract && s.GetConstructor(Type.EmptyTypes) != null);
            return t != null && t.GetConstructor(Type.EmptyTypes) != null ? (Object)Activator.CreateInstance(t) : null;
        }

        // Path segments match ignoring case; the last one matches a file name without its extension.
        static string FindFile(string path)
        {
            var dir = AssetsDir;
            if (dir == null) return null;
            dir = Path.Combine(dir, "Resources");
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = Array.Find(Directory.GetDirectories(dir), d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            var leaf = parts[parts.Length - 1];
            return Array.Find(Directory.GetFiles(dir), f => !f.EndsWith(".meta") &&
                (string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(Path.GetFileName(f), leaf, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
