using UnityEngine.Headless;

/// <summary>
/// The scenes the host can start. Each builder creates a scene's root objects, as the scene file
/// would in Unity; the engine then sends their Awake, OnEnable and Start.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
    }
}
