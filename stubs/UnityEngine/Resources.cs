// Stand-in for Unity's UnityEngine.Resources (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Headless;
using UnityEngine.U2D;

namespace UnityEngine
{
    /// <summary>
    /// Loads what the code asks for by path under Resources/ beside the program: views (.prefab),
    /// animator controllers (.controller), ScriptableObject assets (.asset), text (.json, .txt).
    /// Art (sprites, textures, sounds, fonts, materials, atlases) is a blank placeholder named after
    /// the path. A missing file is null. A path loads the same object every time.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Type[] s_Art = { typeof(Sprite), typeof(Texture), typeof(AudioClip), typeof(Font), typeof(Material), typeof(SpriteAtlas) };

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            if (s_Art.Any(a => a.IsAssignableFrom(type))) return Cached(type.Name + ":" + path, () => Art(type, path));
            if (type == typeof(Object)) {
                return Load(path, typeof(GameObject)) ?? Load(path, typeof(RuntimeAnimatorController)) ?? Load(path, typeof(ScriptableObject)) ?? Load(path, typeof(TextAsset));
            }
            if (type == typeof(GameObject)) return Cached("view:" + path, () => Read(path, ".prefab", json => ViewLoader.LoadView(json, Path.GetFileName(path))));
            if (typeof(RuntimeAnimatorController).IsAssignableFrom(type)) return Cached("controller:" + path, () => Read(path, ".controller", json => RuntimeAnimatorController.Parse(json, Path.GetFileName(path))));
            if (typeof(ScriptableObject).IsAssignableFrom(type)) {
                Object asset = Cached("asset:" + path, () => Read(path, ".asset", json => ViewLoader.LoadAsset(json, type)));
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            if (type == typeof(TextAsset)) return Cached("text:" + path, () => Read(path, ".json", json => new TextAsset(json)) ?? Read(path, ".txt", text => new TextAsset(text)));
            return null;
        }

        private static Object Cached(string key, Func<Object> load)
        {
            if (s_Cache.TryGetValue(key, out Object o) && o) return o;
            o = load();
            if (o != null) s_Cache[key] = o;
            return o;
        }

        private static Object Read(string path, string extension, Func<string, Object> parse)
        {
            string file = Path.Combine(Engine.ResourcesPath, path + extension);
            if (!File.Exists(file)) return null;
            Object o = parse(File.ReadAllText(file));
            o.name = Path.GetFileName(path);
            return o;
        }

        private static Object Art(Type type, string path)
        {
            Object o = type == typeof(Texture) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return o;
        }

        /// <summary>Every asset of type T in a folder and its subfolders.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Engine.ResourcesPath, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(Engine.ResourcesPath, f))
                .Select(f => Path.ChangeExtension(f, null).Replace('\\', '/')).Distinct()
                .Select(Load<T>).Where(o => o != null).ToArray();
        }

        /// <summary>Loads on the next frame.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            Engine.NextFrame(() => { request.asset = Load(path, type); request.Complete(); });
            return request;
        }

        /// <summary>Forgets a loaded asset, so the next load reads its file again.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in s_Cache.Where(p => p.Value == assetToUnload).Select(p => p.Key).ToList()) s_Cache.Remove(key);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>The text of a .json or .txt file.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() { return text; }
    }
}
