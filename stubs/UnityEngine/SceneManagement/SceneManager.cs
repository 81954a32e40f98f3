// Stand-in for Unity's UnityEngine.SceneManagement (headless engine stand-in).
using System;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>A loaded scene, or an invalid one.</summary>
    public struct Scene
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }

        public string name { get { return m_Data?.name; } }
        public bool isLoaded { get { return m_Data != null && m_Data.isLoaded; } }
        public int handle { get { return m_Data?.handle ?? 0; } }
        public bool IsValid() { return m_Data != null; }
        /// <summary>
        /// An invalid scene gives an empty array in this stub, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects() { return m_Data == null ? new GameObject[0] : m_Data.roots.Select(t => t.gameObject).ToArray(); }

        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return handle; }
    }

    /// <summary>
    /// Scenes are built by the builders registered with the Engine. A load or unload takes effect at
    /// the start of the next frame; a single load destroys the other scenes' objects except the
    /// DontDestroyOnLoad ones.
    /// </summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount { get { return Engine.s_Scenes.Count; } }
        public static Scene GetActiveScene() { return Engine.ActiveScene; }
        public static Scene GetSceneByName(string name) { return new Scene(Engine.s_Scenes.FirstOrDefault(s => s.name == name)); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.s_Active = scene.m_Data;
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.QueueLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Engine.QueueLoad(sceneName, mode); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.QueueUnload(Engine.s_Scenes.FirstOrDefault(s => s.name == sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Engine.QueueUnload(scene.m_Data); }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        internal static void RaiseSceneUnloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }
    }
}
