using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Headless;
using Zenject;

/// <summary>
/// The scenes the host can start. Each builder creates a scene's root objects, as the scene file
/// would in Unity; the engine then sends their Awake, OnEnable and Start.
/// </summary>
public static class Scenes
{
    /// <summary>The empty first scene; LoadingManager names the scene before any load "Default".</summary>
    private const string BootScene = "Default";

    /// <summary>
    /// Starts a scene as the game does: from the empty first scene, through the loading curtain,
    /// which opens when the scene reports it is ready.
    /// </summary>
    public static void Start(string scene)
    {
        SceneManager.LoadScene(BootScene);
        Engine.RunFrames(1);
        ProjectContext.Instance.Container.Resolve<LoadingManager>().Load(scene);
        Engine.RunFrames(1);
    }

    public static void RegisterAll()
    {
        Engine.RegisterScene(BootScene, () => new GameObject("SceneContext").AddComponent<SceneContext>());
        Engine.RegisterScene("LoadingScene", BuildLoadingScene);
        Engine.RegisterScene("MainScene", BuildMainScene);
    }

    /// <summary>
    /// The café: its context with MainSceneInstaller, the loader with the camera controller it is
    /// given, the scene's managers, and the canvases the code finds by name (the HUD on MainCanvas).
    /// </summary>
    private static void BuildMainScene()
    {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<MainSceneInstaller>());
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(IsometricCamera), typeof(IsometricCameraController));
        camera.tag = "MainCamera";
        camera.transform.position = IsometricCamera.GetCameraPosition(Vector3.zero);
        new GameObject("MainSceneLoader").AddComponent<MainSceneLoader>().isometricCameraController = camera.GetComponent<IsometricCameraController>();
        new GameObject("ExtendedQuestManager").AddComponent<ExtendedQuestManager>();
        new GameObject("MainSceneEventListener").AddComponent<MainSceneEventListener>();
        View("Prefabs/MainUI/PaymentListener", null);
        View("Prefabs/MainUI/MainSceneSounds", null);
        Canvas("WorldCanvas", 0);
        Canvas("MainUI", 10);
        GameObject hud = View("Prefabs/MainUI/Hud", Canvas("MainCanvas", 20).transform);
        Canvas("DialogCanvas", 50);
        new GameObject("SceneResourceHolder").AddComponent<SceneResourceHolder>().Hud = hud.GetComponent<HudController>();
    }

    private static GameObject Canvas(string name, int sortingOrder)
    {
        var canvas = new GameObject(name, typeof(RectTransform), typeof(Canvas));
        canvas.GetComponent<Canvas>().sortingOrder = sortingOrder;
        return canvas;
    }

    private static GameObject View(string path, Transform parent)
    {
        GameObject view = Object.Instantiate(Resources.Load<GameObject>(path), parent);
        view.name = view.name.Replace("(Clone)", "");
        return view;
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
