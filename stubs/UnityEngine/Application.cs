// Stand-in for Unity's UnityEngine.Application (headless engine stand-in).
using System;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Spanish = 34, Turkish = 37, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    /// <summary>The running program: a Linux player whose data folder is the Engine's.</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.example.cafe"; } }
        public static string productName { get { return "Cafe"; } }
        public static string persistentDataPath { get { return Engine.DataPath; } }
        public static string dataPath { get { return System.IO.Path.GetDirectoryName(Engine.ResourcesPath.TrimEnd('/', '\\')); } }
        public static bool runInBackground { get; set; }

        /// <summary>Asks the host to stop after this frame.</summary>
        public static void Quit()
        {
            quitting?.Invoke();
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
            Console.WriteLine("Application.Quit");
        }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
    }
}
