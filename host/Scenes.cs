using UnityEngine;
using UnityEngine.Headless;
using Zenject;

/// <summary>
/// The scenes the host can start. Each builder creates a scene's root objects, as the scene file
/// would in Unity; the engine then sends their Awake, OnEnable and Start.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("LoadingScene", BuildLoadingScene);
    }

    /// <summary>
    /// The curtain that LoadingManager loads over scene changes, on a canvas above the others.
    /// </summary>
    private static void BuildLoadingScene()
    {
        new GameObject("SceneContext").AddComponent<SceneContext>();
        var canvas = new GameObject("LoadingCanvas", typeof(RectTransform), typeof(Canvas));
        canvas.GetComponent<Canvas>().sortingOrder = 200;
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/Loading/LoadingCurtain"), canvas.transform).name = "LoadingCurtain";
    }
}
