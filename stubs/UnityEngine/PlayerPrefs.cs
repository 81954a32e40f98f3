// Stand-in for Unity's UnityEngine.PlayerPrefs (headless engine stand-in): a JSON file in the data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.Headless;

namespace UnityEngine
{
    /// <summary>Key/value preferences kept in PlayerPrefs.json in the Engine's data folder; each change is written.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values = new Dictionary<string, object>();
        private static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            s_Values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                : new Dictionary<string, object>();
        }

        public static void Save() { if (Engine.DataPath != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Values, Formatting.Indented)); }

        /// <summary>
        /// Every Set rewrites the whole file at once; Unity keeps changes in memory and writes them
        /// only on Save or when the application quits.
        /// </summary>
        private static void Set(string key, object value) { s_Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, (long)value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (s_Values.Remove(key)) Save(); }
    }
}
