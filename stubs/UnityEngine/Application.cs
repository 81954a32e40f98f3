// Stand-in for Unity's UnityEngine.Application (headless engine stand-in).
using System;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    /// <summary>The running program: a Linux player whose data folder is the Engine's.</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.example.cafe"; } }
        public static string persistentDataPath { get { return Engine.DataPath; } }
        public static string dataPath { get { return System.IO.Path.GetDirectoryName(Engine.ResourcesPath.TrimEnd('/', '\\')); } }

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
