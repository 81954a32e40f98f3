using System.Collections;
using com.calnero.core.assetloader;
using com.calnero.puzzlecafe;
using FluxCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Tests in a scene named MainScene: a bare one as the popups and the conflict resolver expect
/// (its context, an event system, the HUD under MainCanvas), the café's map alone, or the café as
/// the host starts it.
/// </summary>
public abstract class MainSceneTest : EngineTest
{
    /// <summary>What the café scene's installer binds for these popups.</summary>
    private class MainSceneTestInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CharacterManager>().AsSingle();
            Container.DeclareSignal<SkinSelectionSignal>();
            Container.DeclareSignal<CutsceneSignal>();
            Container.DeclareSignal<NameEnterSignal>();
        }
    }

    /// <summary>MainSceneLoader's start up to the areas: the data and the map, no characters or quests.</summary>
    private class MapSceneLoader : MonoBehaviour
    {
        [Inject] private ItemInteractionManager _itemInteractionManager = null;
        [Inject] private ItemDataManager _itemDataManager = null;
        [Inject] private LocatorLoader _locatorLoader = null;
        [Inject] private SkinSetDataManager _skinSetDataManager = null;
        [Inject] private TaskCommandDataManager _taskCommandDataManager = null;
        [Inject] private TaskCommandController _taskCommandController = null;
        [Inject] private AreaLoader _areaLoader = null;

        private IEnumerator Start()
        {
            AssetLoaderService.AssetLoader = ScriptableObject.CreateInstance<ResourcesAssetLoader>();
            yield return ExtendedQuestManager.WaitForActivation();
            SkinInfoManager.Instance.enabled = true;
            yield return SkinInfoManager.WaitForActivation();
            _itemInteractionManager.Init();
            _itemDataManager.Init();
            _locatorLoader.Init();
            _skinSetDataManager.Init();
            _taskCommandDataManager.Init();
            _taskCommandController.Init();
            _areaLoader.LoadAllAreas();
        }
    }

    protected static PopupManager Popups
    {
        get { return ProjectContext.Instance.Container.Resolve<PopupManager>(); }
    }

    protected static T Resolve<T>()
    {
        return ProjectContext.Instance.Container.Resolve<T>();
    }

    protected static DiContainer SceneContainer
    {
        get { return Object.FindObjectOfType<SceneContext>().Container; }
    }

    protected static string TextOf(string path)
    {
        return Player.Find(path).GetComponent<Text>().text;
    }

    /// <summary>Loads the scene, then runs frames until the managers and the HUD are up.</summary>
    protected static void StartMainScene()
    {
        Engine.RegisterScene("MainScene", () =>
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(context.gameObject.AddComponent<MainSceneTestInstaller>());
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(Canvas));
            GameObject hud = Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainUI/Hud"), canvas.transform);
            hud.name = "Hud";
            SceneResourceHolder.Instance.Hud = hud.GetComponent<HudController>();
        });
        SceneManager.LoadScene("MainScene");
        Engine.RunFrames(5);
    }

    /// <summary>
    /// The café scene with MainSceneInstaller, the quest manager, the camera and MainUI, its map
    /// loaded as MainSceneLoader loads it, but no characters, customers or quests started.
    /// </summary>
    protected static void StartMapScene()
    {
        Engine.RegisterScene("MainScene", () =>
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(context.gameObject.AddComponent<MainSceneInstaller>());
            new GameObject("ExtendedQuestManager").AddComponent<ExtendedQuestManager>();
            new GameObject("MapSceneLoader").AddComponent<MapSceneLoader>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(IsometricCamera), typeof(IsometricCameraController));
            camera.tag = "MainCamera";
            camera.transform.position = IsometricCamera.GetCameraPosition(Vector3.zero);
            new GameObject("MainUI", typeof(RectTransform), typeof(Canvas));
        });
        SceneManager.LoadScene("MainScene");
        Engine.RunFrames(15);
    }

    /// <summary>
    /// Starts the café as the host does, through the loading curtain, for a returning player past
    /// level 1: the characters, the customers and the next quest, no opening cutscene.
    /// </summary>
    protected static void StartCafe()
    {
        MockScoreManager score = SingletonComponent<MockScoreManager>.Instance;
        Engine.RunFrames(5);
        if (score.GetLevel() == 1) score.IncreaseAndCommitLevel();
        Scenes.RegisterAll();
        Scenes.Start("MainScene");
        Engine.RunSeconds(2f);
    }
}
