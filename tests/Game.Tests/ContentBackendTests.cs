using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ContentBackend;
using Newtonsoft.Json;
using RSG;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

/// <summary>
/// The editor's and the level tools' content back-end, reached over HTTP: each test starts the
/// back-end stand-in on the port the game's settings point at. The editor's data handlers, the
/// copy tools and the message box stand in a scene of their own, bound as the editor binds them.
/// </summary>
public class ContentBackendTests : EngineTest, System.IDisposable
{
    /// <summary>The editor installer's bindings for the data handlers and what they use.</summary>
    private class EditorDataInstaller : MonoInstaller<EditorDataInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<CutsceneDataManager>().AsSingle();
            Container.Bind<TaskCommandDataManager>().AsSingle();
            Container.Bind<PromtOverlay>().FromComponentInHierarchy();
            Container.Bind<CSECutsceneDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<CSETaskDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
        }
    }

    /// <summary>The copy tools' nodes of the editor's view.</summary>
    private const string CopyTools = @"{""name"":""CopyTools"",""rect"":true,""children"":[
 {""name"":""CopyLocalToRemote"",""components"":[{""type"":""CopyLocalEditorDataToRemote"",""userName"":""#CopyLocalToRemote/UserName"",""copyButton"":""#CopyLocalToRemote/CopyButton""}],""children"":[
  {""name"":""UserName"",""components"":[{""type"":""InputField""}]},
  {""name"":""CopyButton"",""components"":[{""type"":""Button""}]}]},
 {""name"":""CopyRemoteToLocal"",""components"":[{""type"":""CopyRemoteEditorDataToLocal"",""userName"":""#CopyRemoteToLocal/UserName"",""copyButton"":""#CopyRemoteToLocal/CopyButton""}],""children"":[
  {""name"":""UserName"",""components"":[{""type"":""InputField""}]},
  {""name"":""CopyButton"",""components"":[{""type"":""Button""}]}]}]}";

    private readonly ContentServer _server = ContentServer.Start();
    private readonly List<string> _errors = new List<string>();
    private readonly CutsceneDataManager _cutsceneData;
    private readonly TaskCommandDataManager _taskData;
    private readonly CSECutsceneDataHandler _cutscenes;
    private readonly CSETaskDataHandler _tasks;
    private readonly PromtOverlay _overlay;

    public ContentBackendTests()
    {
        Application.logMessageReceived += OnLog;
        // A scratch Resources folder, as the remote-to-local copy saves the collections there.
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        AddResource("FluxSettings.json", File.ReadAllText(Path.Combine(resources, "FluxSettings.json")));
        AddResource("Prefabs/CutsceneEditor/PromtOverlay.prefab", File.ReadAllText(Path.Combine(resources, "Prefabs/CutsceneEditor/PromtOverlay.prefab")));
        AddResource("Prefabs/CopyTools.prefab", CopyTools);
        AddResource("AssetLoader/Collections/CutsceneInfo.json", "{\"cutsceneList\":[]}");
        AddResource("AssetLoader/Collections/TaskCommandGroupInfo.json", "{\"taskCommandGroupList\":[]}");
        Engine.RegisterScene("ContentBackendScene", () =>
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(context.gameObject.AddComponent<EditorDataInstaller>());
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/CopyTools"), canvas);
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/CutsceneEditor/PromtOverlay"), canvas);
        });
        SceneManager.LoadScene("ContentBackendScene");
        Engine.RunFrames(2);
        DiContainer container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
        _cutsceneData = container.Resolve<CutsceneDataManager>();
        _taskData = container.Resolve<TaskCommandDataManager>();
        _cutscenes = container.Resolve<CSECutsceneDataHandler>();
        _tasks = container.Resolve<CSETaskDataHandler>();
        _overlay = container.Resolve<PromtOverlay>();
        _cutsceneData.Init();
        _taskData.Init();
    }

    public new void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        _server.Dispose();
        base.Dispose();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
            _errors.Add(condition);
    }

    /// <summary>The promise's value once the back-end's answer has come, on the next frame.</summary>
    private static T Answer<T>(IPromise<T> promise)
    {
        T value = default(T);
        promise.Then(result => { value = result; });
        Engine.RunFrames(1);
        return value;
    }

    private static CutsceneData Cutscene()
    {
        var cutscene = new CutsceneData { name = "Intro" };
        cutscene.commandDataList.Add(new CutsceneCommandData { id = 1, commandType = typeof(CameraZoomTo), paramDict = new Dictionary<string, string> { { "ZoomLevel", "5" }, { "Duration", "0.5" } } });
        cutscene.commandDataList.Add(new CutsceneCommandData { id = 2, commandType = typeof(CharacterWave), paramDict = new Dictionary<string, string> { { "CharacterName", "Meg" }, { "RequirementList", "1" } } });
        return cutscene;
    }

    private static TaskCommandGroupData TaskGroup()
    {
        var group = new TaskCommandGroupData { name = "Quest1Task1" };
        group.commandDataList.Add(new TaskCommandData { id = 1, commandType = typeof(FoodUnlock), paramDict = new Dictionary<string, string> { { "FoodId", "3" } } });
        return group;
    }

    [Fact]
    public void UserCutscenesAreSavedReadBackUpdatedAndDeleted()
    {
        _cutsceneData.SetUser("ali");
        Assert.Empty(Answer(_cutscenes.List()));

        CutsceneData cutscene = Cutscene();
        bool? done = null;
        _cutscenes.SaveOrUpdate(cutscene, ok => done = ok);
        Engine.RunFrames(2);
        Assert.True(done);
        Assert.Equal("saved.", _overlay.message.text);
        ContentApiData<CutsceneData> stored = Assert.Single(Answer(_cutscenes.List()));
        Assert.Equal("CutsceneEditor-ali", stored.type);
        Assert.Equal(JsonConvert.SerializeObject(cutscene), JsonConvert.SerializeObject(stored.data));
        _cutsceneData.SetUser("veli");
        Assert.Empty(Answer(_cutscenes.List()));
        _cutsceneData.SetUser("ali");

        cutscene.commandDataList[1].AddParam("CharacterName", "Tom");
        _cutscenes.SaveOrUpdate(cutscene, ok => done = ok);
        Engine.RunFrames(1);
        Assert.Equal("update için emin misiniz", _overlay.message.text);
        Player.Click("Panel/OkButton");
        Assert.Equal("updated.", _overlay.message.text);
        Assert.Equal("Tom", Answer(_cutscenes.UpdateDataFromRemote()).Single().commandDataList[1].GetParam("CharacterName"));
        Assert.Equal("Tom", _cutsceneData.GetCutsceneDataByName("Intro").commandDataList[1].GetParam("CharacterName"));

        done = null;
        _cutscenes.Delete(cutscene, ok => done = ok);
        Engine.RunFrames(1);
        Assert.Equal("silmek istediginize emin misiniz?", _overlay.message.text);
        Player.Click("Panel/OkButton");
        Assert.True(done);
        Assert.Empty(Answer(_cutscenes.List()));
        Assert.Empty(_errors);
    }

    [Fact]
    public void TaskGroupsAreSavedReadBackUpdatedAndDeleted()
    {
        _cutsceneData.SetUser("ali");
        TaskCommandGroupData group = TaskGroup();
        _tasks.SaveOrUpdate(group, null);
        Engine.RunFrames(2);
        Assert.Equal("saved.", _overlay.message.text);

        group.commandDataList[0].paramDict["FoodId"] = "4";
        _tasks.SaveOrUpdate(group, null);
        Engine.RunFrames(1);
        Player.Click("Panel/OkButton");
        Assert.Equal("updated.", _overlay.message.text);
        Answer(_tasks.UpdateDataFromRemote());
        Assert.Equal(JsonConvert.SerializeObject(group), JsonConvert.SerializeObject(_taskData.GetTaskCommandGroupDataByName("Quest1Task1")));

        _tasks.Delete(group, null);
        Engine.RunFrames(1);
        Player.Click("Panel/OkButton");
        Assert.Empty(Answer(_tasks.List()));
        Assert.Empty(_errors);
    }

    [Fact]
    public void LocalDataIsCopiedToRemoteAndBack()
    {
        _cutsceneData.AddUpdateCutsceneData(Cutscene());
        _taskData.AddUpdateTaskCommandGroup(TaskGroup());
        Player.Type("CopyLocalToRemote/UserName", "ali");
        Player.Click("CopyLocalToRemote/CopyButton");
        Assert.Equal("Intro", Assert.Single(Answer(_cutscenes.List())).itemId);
        Assert.Equal("Quest1Task1", Assert.Single(Answer(_tasks.List())).itemId);

        _cutsceneData.ForceUpdateDataCollection(new List<CutsceneData>());
        _taskData.ForceUpdateDataCollection(new List<TaskCommandGroupData>());
        Player.Type("CopyRemoteToLocal/UserName", "ali");
        Player.Click("CopyRemoteToLocal/CopyButton");
        var saved = new CutsceneDataManager();
        saved.Init();
        var savedTasks = new TaskCommandDataManager();
        savedTasks.Init();
        Assert.Equal(JsonConvert.SerializeObject(Cutscene()), JsonConvert.SerializeObject(saved.GetCutsceneDataByName("Intro")));
        Assert.Equal(JsonConvert.SerializeObject(TaskGroup()), JsonConvert.SerializeObject(savedTasks.GetTaskCommandGroupDataByName("Quest1Task1")));
        Assert.Empty(_errors);
    }

    [Fact]
    public void StoppedBackEndReportsNoAnswerAfterItsTimeout()
    {
        _server.Dispose();
        _cutsceneData.SetUser("ali");
        _cutscenes.UpdateDataFromRemote();
        Engine.RunSeconds(4.9f);
        Assert.Equal("Waiting..", _overlay.message.text);
        Engine.RunSeconds(0.2f);
        Assert.StartsWith("Serverdan beklenen cevap gelmedi.", _overlay.message.text);
        Assert.True(_overlay.panel.activeSelf);
    }

    [Fact]
    public void LevelsAreCreatedListedReadAndUpdated()
    {
        var requester = new LevelApiRequester();
        Level created = null;
        requester.Create("7", "Main", "A", "ali", "Hard", new Match3.LevelData { width = 5, height = 6, moveLimit = 20 }, level => created = level);
        Engine.RunFrames(1);
        Assert.True(created.id > 0);
        Assert.Equal("level7", created.name);

        List<Level> listed = null;
        requester.Read("7", "Main", "A", "ali", "Easy", list => listed = list);
        Engine.RunFrames(1);
        Assert.Empty(listed);
        requester.Read("7", "Main", "A", "ali", "Hard", list => listed = list);
        Engine.RunFrames(1);
        Assert.Equal(created.id, Assert.Single(listed).id);

        Level read = null;
        requester.Read(created.id, level => read = level);
        Engine.RunFrames(1);
        Assert.Equal(20, read.data.moveLimit);
        read.data.moveLimit = 25;
        requester.Update(read.id, read, level => { });
        Engine.RunFrames(1);
        requester.Read(created.id, level => read = level);
        Engine.RunFrames(1);
        Assert.Equal(25, read.data.moveLimit);
        Assert.Equal(created.id, read.id);
        Assert.Empty(_errors);

        requester.Read(created.id + 1, level => read = null);
        Engine.RunFrames(1);
        Assert.NotNull(read);
        Assert.Contains("not found", Assert.Single(_errors));
    }
}
