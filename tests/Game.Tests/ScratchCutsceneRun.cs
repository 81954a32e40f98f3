using System.Collections;
using System.Collections.Generic;
using com.calnero.core.assetloader;
using com.calnero.puzzlecafe;
using FluxCore;
using PuzzleCafe.Installer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;

/// <summary>
/// Cutscenes played through CutsceneManager in the café's room, with the bindings that
/// MainSceneInstaller gives the cutscene commands.
/// </summary>
public class ScratchCutsceneRun : EngineTest, System.IDisposable
{
    /// <summary>MainSceneInstaller's bindings for the map, the characters and the cutscenes.</summary>
    private class CutsceneSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CustomerManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<CharacterManager>().AsSingle().NonLazy();
            Container.Bind<SeatingManager>().AsSingle().NonLazy();
            Container.Bind<CustomerGroupManager>().FromInstance(SingletonComponent<CustomerGroupManager>.Instance).AsSingle().NonLazy();
            Container.Bind<ItemInteractionManager>().FromInstance(SingletonComponent<ItemInteractionManager>.Instance).AsSingle().NonLazy();
            Installer<TaskCommandInstaller>.Install(Container);
            // CutsceneInstaller's lines for the steps played here.
            Container.Bind<CutsceneManager>().AsSingle().NonLazy();
            Container.Bind<CutsceneDataManager>().AsSingle().NonLazy();
            Container.BindFactory<string, CutsceneCommand, CutsceneCommand.Factory>();
            Container.Bind<StartDialog>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterWalkTo>().FromNew().AsTransient().NonLazy();
            Container.Bind<CutsceneWait>().FromNew().AsTransient().NonLazy();
            Container.Bind<CameraToPoint>().FromNew().AsTransient().NonLazy();
            Container.Bind<CameraZoomTo>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterCreateAndSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterDestroy>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterLookAt>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterCustomWalkTo>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterWalkToWithCamera>().FromNew().AsTransient().NonLazy();
            Container.Bind<ItemVisualSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterVisualSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartMatch3>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartSkinSelection>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterWave>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartSkinSetSelection>().FromNew().AsTransient().NonLazy();
            Container.Bind<NewTaskIntroduce>().FromNew().AsTransient().NonLazy();
            Container.Bind<PlayerNameEnter>().FromNew().AsTransient().NonLazy();
            Container.Bind<PetNameEnter>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterPlayAnimation>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterRotate>().FromNew().AsTransient().NonLazy();
            Container.Bind<SomeTimeLaterTransition>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterSetDialogAnimation>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartFoodUnlockProcess>().FromNew().AsTransient().NonLazy();
            Container.Bind<GenericUnlockSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterSit>().FromNew().AsTransient().NonLazy();
            Container.Bind<PlayCustomMapAnimation>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterSpeechBalloon>().FromNew().AsTransient().NonLazy();
            Container.Bind<SpawnCustomer>().FromNew().AsTransient().NonLazy();
            Container.Bind<ItemDataManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AreaLoader>().AsSingle().NonLazy();
            Container.Bind<LocatorLoader>().AsSingle().NonLazy();
            Container.Bind<DialogManager>().FromMethod(SingletonComponent<DialogManager>.Inject).AsSingle().NonLazy();
            Container.Bind<SkinSetDataManager>().AsSingle().NonLazy();
            Container.DeclareSignal<SkinSelectionSignal>();
            Container.DeclareSignal<NameEnterSignal>();
            Container.DeclareSignal<PetNameEnterSignal>();
            Container.DeclareSignal<CutsceneSignal>();
            Container.Bind<SkinSelectionUIHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<UITweenHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<ExtendedQuestManager>().FromMethod(SingletonComponent<ExtendedQuestManager>.Inject).AsSingle().NonLazy();
            Container.Bind<AtlasManager>().FromNewComponentOnNewGameObject().AsSingle();
        }
    }

    /// <summary>MainSceneLoader's start up to the areas and the cutscene data.</summary>
    private class CutsceneSceneLoader : MonoBehaviour
    {
        [Inject] private ItemInteractionManager _itemInteractionManager = null;
        [Inject] private ItemDataManager _itemDataManager = null;
        [Inject] private LocatorLoader _locatorLoader = null;
        [Inject] private SkinSetDataManager _skinSetDataManager = null;
        [Inject] private CutsceneDataManager _cutsceneDataManager = null;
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
            _cutsceneDataManager.Init();
            _taskCommandDataManager.Init();
            _taskCommandController.Init();
            _areaLoader.LoadAllAreas();
        }
    }

    private readonly List<string> _errors = new List<string>();

    public ScratchCutsceneRun()
    {
        Application.logMessageReceived += OnLog;
        Engine.RegisterScene("MainScene", () =>
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(context.gameObject.AddComponent<CutsceneSceneInstaller>());
            new GameObject("ExtendedQuestManager").AddComponent<ExtendedQuestManager>();
            new GameObject("CutsceneSceneLoader").AddComponent<CutsceneSceneLoader>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(IsometricCamera), typeof(IsometricCameraController));
            camera.tag = "MainCamera";
            new GameObject("MainUI", typeof(RectTransform), typeof(Canvas));
            new GameObject("DialogCanvas", typeof(RectTransform), typeof(Canvas));
        });
        SceneManager.LoadScene("MainScene");
        Engine.RunFrames(15);
    }

    public new void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
            _errors.Add(condition);
    }

    /// <summary>Plays a cutscene of the given steps; the flag turns true when it has ended.</summary>
    private static bool[] Play(params CutsceneCommandData[] steps)
    {
        var data = new CutsceneData { name = "test" };
        data.commandDataList.AddRange(steps);
        var ended = new bool[1];
        Object.FindObjectOfType<SceneContext>().Container.Resolve<CutsceneManager>().PlayCutSceneByData(data).Then(() => ended[0] = true);
        return ended;
    }

    private static CutsceneCommandData Step<T>(int id, Dictionary<string, string> param) where T : CutsceneCommand
    {
        return new CutsceneCommandData { id = id, commandType = typeof(T), paramDict = param };
    }

    private const string Window = "DialogCanvas/DialogWindow(Clone)/";

    private static string DialogText
    {
        get { return Player.Find(Window + "DialogArea/Text").GetComponent<Text>().text; }
    }

    [Fact]
    public void Run()
    {
        var cm = Object.FindObjectOfType<SceneContext>().Container.Resolve<CutsceneManager>();
        string name = System.Environment.GetEnvironmentVariable("CS") ?? "gamestart";
        Application.logMessageReceived += (c, st, t) => System.Console.WriteLine("LOG " + t + ": " + c);
        var ended = new bool[1];
        cm.PlayCutsceneByName(name).Then(() => ended[0] = true);
        string script = System.Environment.GetEnvironmentVariable("SCRIPT") ?? "";
        foreach (string line in script.Split(';'))
        {
            if (line == "") continue;
            string[] p = line.Split(' ', 2);
            System.Console.WriteLine(">> " + line);
            if (p[0] == "s") Engine.RunSeconds(float.Parse(p[1]));
            else if (p[0] == "tap") Player.Tap(p[1]);
            else if (p[0] == "click") Player.Click(p[1]);
            else if (p[0] == "type") { var q = p[1].Split(' ', 2); Player.Type(q[0], q[1]); }
            else if (p[0] == "screen") System.Console.WriteLine(Player.ScreenText());
        }
        System.Console.WriteLine("ENDED " + ended[0]);
    }
}
