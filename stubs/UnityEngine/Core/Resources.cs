// Stand-in for Unity's Resources, TextAsset and AssetBundle, written from the game's callers:
// assets are read from local files (Resources from Application.dataPath/Resources, a bundle is a
// folder); where the project holds no file for an asset, a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            Object found;
            if (s_loaded.TryGetValue(key, out found) && found) return found;
            string dir = Path.Combine(Application.dataPath, "Resources");
            // Unity's Resources.Load returns null when nothing is at the path, so a caller that
            // checks for null never sees a missing asset here.
            found = Assets.LoadFile(dir, path, type) ?? Assets.Placeholder(path, type);
            s_loaded[key] = found;
            return found;
        }
        /// <summary>
        /// This always returns an empty array, whatever the folder holds. Unity returns every asset
        /// of type T under the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        /// <summary>
        /// This does nothing here. Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class AssetBundle : Object
    {
        readonly string m_folder;
        internal AssetBundle(string folder) { m_folder = folder; name = Path.GetFileName(folder); }

        public static AssetBundle CreateFromFile(string path) { return Directory.Exists(path) ? new AssetBundle(path) : null; }
        public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }

        public Object mainAsset { get { return Load(name); } }
        public bool Contains(string assetName) { return Assets.FindFile(m_folder, assetName) != null; }
        public Object Load(string assetName) { return Load(assetName, typeof(Object)); }
        public Object Load(string assetName, Type type) { return Assets.LoadFile(m_folder, assetName, type) ?? Assets.Placeholder(assetName, type); }
        public T LoadAsset<T>(string assetName) where T : Object { return Load(assetName, typeof(T)) as T; }
        public Object LoadAsset(string assetName, Type type) { return Load(assetName, type); }
        /// <summary>
        /// This does nothing, unlike Unity, which frees the bundle and, when given true, also
        /// destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    static class Assets
    {
        internal static string FindFile(string folder, string name)
        {
            string full = Path.Combine(folder, name);
            if (File.Exists(full)) return full;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) return f;
            return null;
        }
        internal static Object LoadFile(string folder, string name, Type type)
        {
            string file = FindFile(folder, name);
            if (file != null && (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type)) && Path.GetExtension(file) == ".png") return Texture2D.ReadPng(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));   // an image: its pixels
            if (file == null || !(type == typeof(Object) || type == typeof(TextAsset))) return null;
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }
        internal static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject)) return GameObject.Placeholder(name, true);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.Placeholder(name, true).GetComponent(type);
            Object o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
    }
}
