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
    /// which opens when the scene reports it is ready. The editor's tool scenes open directly.
    /// </summary>
    public static void Start(string scene)
    {
        if (System.Array.IndexOf(ToolScenes, scene) >= 0)
        {
            SceneManager.LoadScene(scene);
            Engine.RunFrames(1);
            return;
        }
        SceneManager.LoadScene(BootScene);
        Engine.RunFrames(1);
        ProjectContext.Instance.Container.Resolve<LoadingManager>().Load(scene);
        Engine.RunFrames(1);
    }

    /// <summary>
    /// The cutscene editor's tool scenes, which Unity opens directly: they send no ready signal
    /// that would open the curtain.
    /// </summary>
    private static readonly string[] ToolScenes = { "CutsceneEditorSceneFixed", "CutsceneTestScene" };

    public static void RegisterAll()
    {
        Engine.RegisterScene(BootScene, () => new GameObject("SceneContext").AddComponent<SceneContext>());
        Engine.RegisterScene("LoadingScene", BuildLoadingScene);
        Engine.RegisterScene("MainScene", BuildMainScene);
        Engine.RegisterScene("CutsceneEditorSceneFixed", BuildCutsceneEditorScene);
        Engine.RegisterScene("CutsceneTestScene", BuildCutsceneTestScene);
        Engine.RegisterScene("Match3Scene", BuildMatch3Scene);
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

    /// <summary>
    /// A match-3 level: its context with Match3SceneInstaller, the camera over the board, the board
    /// with its managers and its HUD (one view), and the loader that starts the level.
    /// </summary>
    private static void BuildMatch3Scene()
    {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<Match3SceneInstaller>());
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<Camera>().orthographicSize = 9f;
        View("Prefabs/Match3/Match3Scene", null);
        new GameObject("SceneResourceHolder").AddComponent<SceneResourceHolder>();
        new GameObject("Match3SceneLoader").AddComponent<Match3SceneLoader>();
    }

    /// <summary>
    /// The cutscene editor: its context with CutsceneEditorSceneInstaller, the loader, the camera
    /// over the map (with the blocker that stops its input under the panels), and the editor's
    /// panels and message box on MainUI, the canvas the UI helpers look up.
    /// </summary>
    private static void BuildCutsceneEditorScene()
    {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<CutsceneEditorSceneInstaller>());
        new GameObject("EventSystem").AddComponent<EventSystem>();
        View("Prefabs/CutsceneEditor/CutsceneEditorCamera", null).transform.position = IsometricCamera.GetCameraPosition(Vector3.zero);
        new GameObject("CutsceneEditorSceneLoader").AddComponent<CutsceneEditorSceneLoader>();
        SceneManagers();
        Transform canvas = Canvas("MainUI", 10).transform;
        View("Prefabs/CutsceneEditor/CutsceneEditorUI", canvas);
        View("Prefabs/CutsceneEditor/PromtOverlay", canvas);
    }

    /// <summary>
    /// The cutscene test scene: its context with CutsceneTestSceneInstaller, the camera, the
    /// test panel and message box on MainUI, the canvases the cutscene commands look up, and the
    /// loader, which takes the panel's curtain away once the managers are up.
    /// </summary>
    private static void BuildCutsceneTestScene()
    {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        context.Installers.Add(context.gameObject.AddComponent<CutsceneTestSceneInstaller>());
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(IsometricCamera), typeof(IsometricCameraController));
        camera.tag = "MainCamera";
        camera.transform.position = IsometricCamera.GetCameraPosition(Vector3.zero);
        SceneManagers();
        Canvas("WorldCanvas", 0);
        Transform canvas = Canvas("MainUI", 10).transform;
        GameObject panel = View("Prefabs/CutsceneEditor/CutsceneTestCanvas", canvas);
        View("Prefabs/CutsceneEditor/PromtOverlay", canvas);
        Canvas("DialogCanvas", 50);
        new GameObject("CutsceneTestSceneLoader").AddComponent<CutsceneTestSceneLoader>().curtain = panel.transform.Find("Curtain").gameObject;
    }

    /// <summary>
    /// The managers the cutscene scenes' installers bind from their instances, as objects of the
    /// scene, so that each scene's context injects its own.
    /// </summary>
    private static void SceneManagers()
    {
        new GameObject("ExtendedQuestManager").AddComponent<ExtendedQuestManager>();
        new GameObject("DialogManager").AddComponent<DialogManager>();
        new GameObject("ItemInteractionManager").AddComponent<ItemInteractionManager>();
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
