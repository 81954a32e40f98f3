using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace FluxCore.DataProcessing.AdvancedStorage
{
    /// <summary>
    /// Reads and writes JSON files in Application.persistentDataPath. Flux data values keep their
    /// type name ("$type"), so each key reads back as the type it was saved as.
    /// </summary>
    public static class FluxStorage
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Formatting = Formatting.Indented
        };

        /// <summary>The file's content, or the default when there is no file.</summary>
        public static T Read<T>(string fileName)
        {
            string path = GetPath(fileName);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path), Settings) : default(T);
        }

        public static void Write(string fileName, object data)
        {
            File.WriteAllText(GetPath(fileName), Serialize(data));
        }

        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, Settings);
        }

        /// <summary>A copy made through JSON, so it shares nothing with the original.</summary>
        public static T Copy<T>(T data)
        {
            return JsonConvert.DeserializeObject<T>(Serialize(data), Settings);
        }

        private static string GetPath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }
}
