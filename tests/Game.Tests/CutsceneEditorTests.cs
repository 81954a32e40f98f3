/*
 * Drives the cutscene editor scene, its task-group mode and the cutscene test scene through Player
 * clicks and typing, with a ContentServer running for each test. Store puts fixtures on the server
 * and Stored reads them back through ContentApiRequester, each finishing in one frame. A test can
 * therefore seed data, act in the UI, and check both the rows on screen and what the server holds.
 * Unity errors are collected in _errors, and the temporary Resources copy that one test makes is
 * deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ContentBackend;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The cutscene editor and its test scene, started through the host's builders and used as a
/// person would, against the content back-end stand-in.
/// </summary>
public partial class CutsceneEditorTests : EngineTest, IDisposable
{
    /// <summary>
    /// Locator JSON as the editor writes it into TargetLocator or PositionLocator: area 1, a
    /// locator type number and a name; Door uses type 0 and AtCounter type 2.
    /// </summary>
    private const string Door = "{\"areaId\":1,\"locatorType\":0,\"name\":\"Door\"}";
    private const string AtCounter = "{\"areaId\":1,\"locatorType\":2,\"name\":\"AtCounter\"}";

    /// <summary>
    /// Not readonly: tests that stop the server set it to null or start a new one, so Dispose
    /// checks for null.
    /// </summary>
    private ContentServer _server = ContentServer.Start();
    private readonly List<string> _errors = new List<string>();
    /// <summary>
    /// Set only by the test that copies Resources; Dispose deletes that directory after the engine
    /// teardown.
    /// </summary>
    private string _resources;

    public CutsceneEditorTests()
    {
        Application.logMessageReceived += OnLog;
        Scenes.RegisterAll();
        // Clearing the static copied cutscene keeps a copy made in one test from being pasted in
        // another.
        CSECutsceneListContainerController.CopiedCutsceneData = null;
    }

    public new void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        _server?.Dispose();
        base.Dispose();
        if (_resources != null) Directory.Delete(_resources, true);
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
            _errors.Add(condition);
    }

    /// <summary>
    /// keyValues are read in pairs, key then value; for example, "Duration", "1.5" adds one param,
    /// Duration = 1.5, to the command with the given id and type.
    /// </summary>
    private static CutsceneCommandData Command(int id, Type type, params string[] keyValues)
    {
        var command = new CutsceneCommandData { id = id, commandType = type };
        for (int i = 0; i < keyValues.Length; i += 2) command.AddParam(keyValues[i], keyValues[i + 1]);
        return command;
    }

    private static CutsceneData Cutscene(string name, params CutsceneCommandData[] commands)
    {
        var cutscene = new CutsceneData { name = name };
        cutscene.commandDataList.AddRange(commands);
        return cutscene;
    }

    /// <summary>A cutscene with a locator command and a character animation, as the panels write them.</summary>
    private static CutsceneData Intro()
    {
        // Ids 3 then 2, with requirement 2 on id 3, are what the panel test leaves after removing
        // command 1 and moving command 2 down.
        return Cutscene("intro",
            Command(3, typeof(CharacterPlayAnimation), "CharacterName", "Janet", "AnimationName", "Clap", "Duration", "2", "RequirementList", "2"),
            Command(2, typeof(CameraToPoint), "Duration", "1.5", "TargetLocator", AtCounter));
    }

    private static void Store<T>(string type, string name, T data)
    {
        // The result callback is ignored, and one frame is enough for the request to finish.
        new ContentApiRequester<T>().Create(type, name, data, result => { });
        Engine.RunFrames(1);
    }

    private static List<T> Stored<T>(string type)
    {
        List<T> list = null;
        // Reads every entry of the type with no name given; the reply is a JSON list of wrappers,
        // and only each wrapper's data is kept.
        new ContentApiRequester<T>().Read(type, null, json => list = JsonConvert.DeserializeObject<List<ContentApiData<T>>>(json).Select(c => c.data).ToList());
        Engine.RunFrames(1);
        // The list is still null if the reply has not arrived within the frame.
        return list;
    }

    private static void StartEditor(string user)
    {
        Scenes.Start("CutsceneEditorSceneFixed");
        // Three frames let the scene build before the user name is typed; ListButton then sends
        // the list request.
        Engine.RunFrames(3);
        Player.Type("CutsceneList/UserName", user);
        Player.Click("CutsceneList/ListButton");
    }

    private static void StartTaskEditor(string user)
    {
        Scenes.Start("CutsceneEditorSceneFixed");
        Engine.RunFrames(3);
        // TaskMode switches the editor to task groups, which use GroupList instead of
        // CutsceneList.
        Player.Toggle("Modes/TaskMode", true);
        Player.Type("GroupList/UserName", user);
        Player.Click("GroupList/ListButton");
        Engine.RunFrames(2);
    }

    /// <summary>Picks the option with the text, as a person reading the list would.</summary>
    private static void Select(string path, string option)
    {
        int index = Player.Find(path).GetComponent<Dropdown>().options.FindIndex(o => o.text == option);
        // Fails with the option and path named instead of selecting index -1.
        Assert.True(index >= 0, option + " is not offered in " + path);
        Player.Select(path, index);
    }

    private static string Shown(string path)
    {
        var dropdown = Player.Find(path).GetComponent<Dropdown>();
        // Returns the label of the selected option, not its index.
        return dropdown.options[dropdown.value].text;
    }

    private static string Input(string path)
    {
        return Player.Find(path).GetComponent<InputField>().text;
    }

    private static string Message()
    {
        // The prompt overlay carries progress text, results and questions, so one reader serves
        // all of them.
        return Player.Find("PromtOverlay/Panel/Message").GetComponent<Text>().text;
    }

    /// <summary>Clicks the button, then OK on the prompt that asks the question.</summary>
    private static void Confirm(string button, string question)
    {
        Player.Click(button);
        // Three frames let the prompt open with its question, and two after OK let the action
        // finish.
        Engine.RunFrames(3);
        Assert.Equal(question, Message());
        Player.Click("PromtOverlay/Panel/OkButton");
        Engine.RunFrames(2);
    }

    private static List<string> Rows(string content)
    {
        // Only active children are counted, so inactive rows in the container are left out, and
        // each row's Text child gives its label.
        return Player.Find(content).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("Text").GetComponent<Text>().text).ToList();
    }

    [Fact]
    public void AUserNameListsThatUsersCutscenesAndAnEmptyNameIsIgnored()
    {
        Store("CutsceneEditor-bob", "bobs", Cutscene("bobs", Command(1, typeof(CutsceneWait), "Duration", "1")));
        Scenes.Start("CutsceneEditorSceneFixed");
        Engine.RunFrames(3);

        // With no user name, listing does nothing: Add stays disabled and List stays enabled.
        Player.Click("CutsceneList/ListButton");
        Assert.False(Player.Find("CutsceneList/AddButton").GetComponent<Button>().interactable);
        Assert.True(Player.Find("CutsceneList/ListButton").GetComponent<Button>().interactable);

        Player.Type("CutsceneList/UserName", "ali");
        Player.Click("CutsceneList/ListButton");
        Engine.RunFrames(2);
        Assert.Empty(Rows("CutsceneList/Scroll/Content"));
        Assert.True(Player.Find("CutsceneList/AddButton").GetComponent<Button>().interactable);
        // After a listing, the name field is locked and Add is enabled.
        Assert.False(Player.Find("CutsceneList/UserName").GetComponent<InputField>().interactable);

        // Reloading rebuilds the editor but keeps the last user name in the field.
        Player.Click("ReloadEditorButton");
        Engine.RunFrames(3);
        Assert.Equal("ali", Input("CutsceneList/UserName"));
        Player.Type("CutsceneList/UserName", "bob");
        Player.Click("CutsceneList/ListButton");
        Engine.RunFrames(2);
        Assert.Equal(new[] { "bobs" }, Rows("CutsceneList/Scroll/Content"));
        Assert.Empty(_errors);
    }

    [Fact]
    public void ACutsceneMadeThroughThePanelsIsSavedOnTheBackEnd()
    {
        StartEditor("ali");
        Player.Click("CutsceneList/AddButton");
        Player.Click("CommandList/AddButton");
        var types = Player.Find("Command/CommandType").GetComponent<Dropdown>().options.Select(o => o.text).ToList();
        // The type list offers 30 command types, each only once.
        Assert.Equal(30, types.Count);
        Assert.Equal(types.Count, types.Distinct().Count());
        Select("Command/CommandType", "CharacterWave");
        Player.Type("CharacterWaveInfoUI(Clone)/CharacterName", "Janet");
        Player.Click("Command/AddButton");
        Select("Command/CommandType", "CameraToPoint");
        Player.Type("CameraToPointInfoUI(Clone)/Duration", "1.5");
        Select("CameraToPointInfoUI(Clone)/Area", "Room_1_processed");
        Select("CameraToPointInfoUI(Clone)/LocatorType", "CutsceneCharacterStandLocator");
        Select("CameraToPointInfoUI(Clone)/Locator", "AtCounter");
        Player.Click("Command/AddButton");
        Select("Command/CommandType", "CharacterPlayAnimation");
        Select("CharacterPlayAnimationInfoUI(Clone)/Character", "Janet");
        Select("CharacterPlayAnimationInfoUI(Clone)/Animation", "Clap");
        Player.Type("CharacterPlayAnimationInfoUI(Clone)/Duration", "2");
        Player.Click("Command/AddButton");

        // Removing the first row drops CharacterWave, id 1. Moving the new first row down puts id
        // 3 above id 2, and requirement 2 lands on id 3, which gives exactly Intro's commands.
        Player.Click("CutsceneCommandListItem(Clone)/RemoveButton");
        Player.Click("CutsceneCommandListItem(Clone)/DownButton");
        Player.Type("CutsceneCommandListItem(Clone)/Requirements", "2");
        Player.Type("CommandList/CutsceneName", "intro");
        Player.Click("CommandList/SaveButton");
        Engine.RunFrames(3);

        // The prompt reports saved. and the list refreshes with the new cutscene.
        Assert.Equal("saved.", Message());
        Assert.Equal(new[] { "intro" }, Rows("CutsceneList/Scroll/Content"));
        CutsceneData saved = Assert.Single(Stored<CutsceneData>("CutsceneEditor-ali"));
        Assert.Equal(Intro().commandDataList.Select(c => c.ToString()), saved.commandDataList.Select(c => c.ToString()));
        Assert.Empty(_errors);
    }

    [Fact]
    public void AReopenedCutsceneShowsItsValuesAndSavingAgainAsksBeforeUpdating()
    {
        Store("CutsceneEditor-ali", "intro", Intro());
        StartEditor("ali");
        Player.Click("CutsceneListItem(Clone)/EditButton");
        // The rows come back in stored order, 3 then 2.
        Assert.Equal(Intro().commandDataList.Select(c => c.ToString()), Rows("CommandList/Content"));

        Player.Click("CutsceneCommandListItem(Clone)/EditButton");
        Assert.Equal("Janet", Shown("CharacterPlayAnimationInfoUI(Clone)/Character"));
        Assert.Equal("Clap", Shown("CharacterPlayAnimationInfoUI(Clone)/Animation"));
        Assert.Equal("2", Input("CharacterPlayAnimationInfoUI(Clone)/Duration"));
        Assert.Equal("2", Input("CutsceneCommandListItem(Clone)/Requirements"));
        // Moving id 3 down makes CameraToPoint the first row to edit, and ids 2 then 3 is the
        // order that gets saved.
        Player.Click("CutsceneCommandListItem(Clone)/DownButton");
        Player.Click("CutsceneCommandListItem(Clone)/EditButton");
        Assert.Equal("Room_1_processed", Shown("CameraToPointInfoUI(Clone)/Area"));
        Assert.Equal("CutsceneCharacterStandLocator", Shown("CameraToPointInfoUI(Clone)/LocatorType"));
        Assert.Equal("AtCounter", Shown("CameraToPointInfoUI(Clone)/Locator"));
        Assert.Equal("1.5", Input("CameraToPointInfoUI(Clone)/Duration"));

        // Saving under an existing name asks this question first, and OK performs the update.
        Confirm("CommandList/SaveButton", "update için emin misiniz");
        Assert.Equal("updated.", Message());
        Player.Click("PromtOverlay/Panel/OkButton");
        // OK on the result closes the prompt.
        Assert.Null(Player.Find("PromtOverlay/Panel"));
        Assert.Equal(new[] { 2, 3 }, Assert.Single(Stored<CutsceneData>("CutsceneEditor-ali")).commandDataList.Select(c => c.id));
        Assert.Empty(_errors);
    }

    [Fact]
    public void CopyAndPasteMakeASecondCutsceneThatLeavesTheFirstAsItIs()
    {
        Store("CutsceneEditor-ali", "intro", Intro());
        StartEditor("ali");
        // Copy holds the cutscene in CopiedCutsceneData, and Paste opens it as a new cutscene
        // named with Copy appended.
        Player.Click("CutsceneListItem(Clone)/CopyButton");
        Player.Click("CutsceneList/PasteButton");
        Assert.Equal("introCopy", Input("CommandList/CutsceneName"));
        // Clearing the copy's requirements must leave the original alone, and the reopened intro
        // still shows 2.
        Player.Type("CutsceneCommandListItem(Clone)/Requirements", "");
        Player.Click("CommandList/SaveButton");
        Engine.RunFrames(3);

        Assert.Equal("saved.", Message());
        Assert.Equal(new[] { "intro", "introCopy" }, Rows("CutsceneList/Scroll/Content"));
        Assert.Equal(new[] { "intro", "introCopy" }, Stored<CutsceneData>("CutsceneEditor-ali").Select(c => c.name));
        Player.Click("CutsceneListItem(Clone)/EditButton");
        Assert.Equal("2", Input("CutsceneCommandListItem(Clone)/Requirements"));
    }

    [Fact]
    public void RemoveAsksThenDeletesTheCutscene()
    {
        Store("CutsceneEditor-ali", "intro", Intro());
        StartEditor("ali");
        // Removing asks first, and OK deletes the cutscene from the list and the server.
        Confirm("CutsceneListItem(Clone)/RemoveButton", "silmek istediginize emin misiniz?");

        Assert.Empty(Rows("CutsceneList/Scroll/Content"));
        Assert.Empty(Stored<CutsceneData>("CutsceneEditor-ali"));
        Assert.Empty(_errors);
    }

    [Fact]
    public void PlayRunsTheCutsceneInTheTestSceneAndComesBackToTheEditor()
    {
        // Janet is created at Door, followed by a one-second wait.
        Store("CutsceneEditor-ali", "visit", Cutscene("visit",
            Command(1, typeof(CharacterCreateAndSet), "CharacterName", "Janet", "RotationX", "0", "RotationY", "0", "RotationZ", "0", "PositionLocator", Door),
            Command(2, typeof(CutsceneWait), "Duration", "1")));
        StartEditor("ali");
        // Play hands the cutscene to the test scene through QuickPlayData and switches scenes.
        Player.Click("CutsceneListItem(Clone)/PlayButton");
        Engine.RunFrames(3);
        Assert.Equal("CutsceneTestScene", SceneManager.GetActiveScene().name);
        Assert.NotNull(Player.Find("Janet"));

        // Two seconds cover the one-second wait, after which the editor scene returns and the
        // handed-over data is cleared.
        Engine.RunSeconds(2);
        Assert.Equal("CutsceneEditorSceneFixed", SceneManager.GetActiveScene().name);
        Assert.Null(CutsceneTestCanvasController.QuickPlayData);
        Assert.Empty(_errors);
    }

    [Fact]
    public void ATaskGroupMadeThroughTheFourPanelsIsSavedOnTheBackEnd()
    {
        StartTaskEditor("ali");
        Player.Click("GroupList/AddButton");

        Player.Click("TaskCommandEditorCanvas/CommandList/AddButton");
        // The food is picked by its display key, food.cake.name, while the stored param is FoodId,
        // as the reopen test's cake shows.
        Select("TaskCommandEditorCanvas/Command/CommandType", "FoodUnlock");
        Select("FoodUnlockInfoUI(Clone)/Food", "food.cake.name");
        Player.Click("TaskCommandEditorCanvas/Command/SaveButton");
        Player.Click("TaskCommandEditorCanvas/CommandList/AddButton");
        Select("TaskCommandEditorCanvas/Command/CommandType", "SetItemVisualState");
        Select("SetItemVisualStateInfoUI(Clone)/Area", "Room_1_processed");
        Select("SetItemVisualStateInfoUI(Clone)/Item", "Counter");
        Select("SetItemVisualStateInfoUI(Clone)/VisualCommandType", "SetRepairIndex");
        Select("SetItemVisualStateInfoUI(Clone)/MapItemVisualState", "Visible");
        Player.Type("SetItemVisualStateInfoUI(Clone)/ParamName", "index");
        Player.Type("SetItemVisualStateInfoUI(Clone)/ParamValue", "1");
        Player.Click("TaskCommandEditorCanvas/Command/SaveButton");
        Player.Click("TaskCommandEditorCanvas/CommandList/AddButton");
        Select("TaskCommandEditorCanvas/Command/CommandType", "CharacterKeepAfterCutscene");
        Select("CharacterKeepAfterCutsceneInfoUI(Clone)/Character", "Janet");
        Player.Type("CharacterKeepAfterCutsceneInfoUI(Clone)/CutsceneName", "JanetIdle");
        Player.Toggle("CharacterKeepAfterCutsceneInfoUI(Clone)/KeepToggle", true);
        Select("Keep/KeepType", "Stand");
        Select("Stand/Area", "Room_1_processed");
        Select("Stand/LocatorType", "CutsceneCharacterStandLocator");
        Select("Stand/Locator", "AtCounter");
        Player.Type("CharacterKeepAfterCutsceneInfoUI(Clone)/RotationY", "180");
        Player.Click("TaskCommandEditorCanvas/Command/SaveButton");
        Player.Click("TaskCommandEditorCanvas/CommandList/AddButton");
        Select("TaskCommandEditorCanvas/Command/CommandType", "CharacterUnlock");
        Select("CharacterUnlockInfoUI(Clone)/Character", "Kyle");
        Player.Click("TaskCommandEditorCanvas/Command/SaveButton");

        // Removing the first row drops FoodUnlock. Moving the new first row, SetItemVisualState,
        // down gives the saved order CharacterKeepAfterCutscene, SetItemVisualState,
        // CharacterUnlock.
        Player.Click("TaskCommandListItem(Clone)/RemoveButton");
        Player.Click("TaskCommandListItem(Clone)/DownButton");
        Player.Type("CommandList/GroupName", "Quest31Task1");
        Player.Click("TaskCommandEditorCanvas/CommandList/SaveButton");
        Engine.RunFrames(3);

        Assert.Equal("saved.", Message());
        Assert.Equal(new[] { "Task Group name: Quest31Task1" }, Rows("GroupList/Content"));
        TaskCommandGroupData saved = Assert.Single(Stored<TaskCommandGroupData>("TaskCommandGroupEditor-ali"));
        // Dropdown picks are saved as ids: Room_1_processed as AreaId 1, Counter as ItemId 2 and
        // Kyle as CharacterId 4, and the free param index=1 is added after them.
        Assert.Equal(new[] {
            "CharacterKeepAfterCutscene :  k:CharacterName v:Janet k:CutsceneName v:JanetIdle k:Keep v:True k:KeepType v:Stand k:TargetLocator v:" + AtCounter + " k:RotationY v:180",
            "SetItemVisualState :  k:AreaId v:1 k:ItemId v:2 k:MapItemVisualState v:Visible k:VisualCommandType v:SetRepairIndex k:index v:1",
            "CharacterUnlock :  k:CharacterId v:4" }, saved.commandDataList.Select(c => c.ToString()));
        Assert.Empty(_errors);
    }

    [Fact]
    public void AReopenedTaskGroupShowsItsValuesAsksBeforeUpdatingAndIsRemoved()
    {
        var group = new TaskCommandGroupData { name = "Quest31Task1" };
        var keep = new TaskCommandData { commandType = typeof(CharacterKeepAfterCutscene) };
        foreach (var p in new Dictionary<string, string> { { "CharacterName", "Janet" }, { "CutsceneName", "JanetIdle" }, { "Keep", "True" }, { "KeepType", "Stand" }, { "TargetLocator", AtCounter }, { "RotationY", "180" } })
            keep.AddParam(p.Key, p.Value);
        var food = new TaskCommandData { commandType = typeof(FoodUnlock) };
        food.AddParam("FoodId", "cake");
        group.commandDataList.AddRange(new[] { keep, food });
        Store("TaskCommandGroupEditor-ali", group.name, group);
        StartTaskEditor("ali");

        Player.Click("TaskGroupListItem(Clone)/EditButton");
        Assert.Equal(new[] { keep.ToString(), food.ToString() }, Rows("TaskCommandEditorCanvas/CommandList/Content"));
        Player.Click("TaskCommandListItem(Clone)/EditButton");
        Assert.Equal("Janet", Shown("CharacterKeepAfterCutsceneInfoUI(Clone)/Character"));
        Assert.Equal("Stand", Shown("Keep/KeepType"));
        Assert.Equal("AtCounter", Shown("Stand/Locator"));
        Assert.Equal("180", Input("CharacterKeepAfterCutsceneInfoUI(Clone)/RotationY"));
        // Moving the keep command down makes food first, which is the order the update saves.
        Player.Click("TaskCommandListItem(Clone)/DownButton");
        Player.Click("TaskCommandListItem(Clone)/EditButton");
        Assert.Equal("food.cake.name", Shown("FoodUnlockInfoUI(Clone)/Food"));

        Confirm("TaskCommandEditorCanvas/CommandList/SaveButton", "update için emin misiniz");
        Assert.Equal("updated.", Message());
        Assert.Equal(typeof(FoodUnlock), Assert.Single(Stored<TaskCommandGroupData>("TaskCommandGroupEditor-ali")).commandDataList[0].commandType);

        Player.Click("PromtOverlay/Panel/OkButton");
        // OK closes the update result, then the removal asks its question and deletes the group.
        Confirm("TaskGroupListItem(Clone)/RemoveButton", "silmek istediginize emin misiniz?");
        Assert.Empty(Rows("GroupList/Content"));
        Assert.Empty(Stored<TaskCommandGroupData>("TaskCommandGroupEditor-ali"));
        Assert.Empty(_errors);
    }

    [Fact]
    public void LocalDataIsCopiedToTheBackEndAndRemoteDataToTheLocalFiles()
    {
        // The copy to local writes the Resources files, so it writes a copy of them here.
        _resources = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N"));
        // Every file under the Resources path is copied to the same relative place under a
        // temporary Resources folder before the engine is pointed at the copy.
        foreach (string file in Directory.GetFiles(Engine.ResourcesPath, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(_resources, "Resources", Path.GetRelativePath(Engine.ResourcesPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Engine.ResourcesPath = Path.Combine(_resources, "Resources");
        // The local cutscene list is read before the copy so its names can be compared afterwards.
        var local = JsonSupport.LoadFromResources<CutsceneDataCollection>("AssetLoader/Collections/CutsceneInfo");
        Store("CutsceneEditor-bob", "bobs", Cutscene("bobs", Command(1, typeof(CutsceneWait), "Duration", "1")));
        Store("TaskCommandGroupEditor-bob", "bobg", new TaskCommandGroupData { name = "bobg" });
        Scenes.Start("CutsceneEditorSceneFixed");
        Engine.RunFrames(3);

        Player.Type("CopyLocalToRemote/UserName", "ali");
        Player.Click("CopyLocalToRemote/CopyButton");
        Engine.RunFrames(3);
        // Both sides are sorted by name, so the comparison ignores order.
        Assert.Equal(local.cutsceneList.Select(c => c.name).OrderBy(n => n), Stored<CutsceneData>("CutsceneEditor-ali").Select(c => c.name).OrderBy(n => n));
        // Five task groups reach the server from the local files.
        Assert.Equal(5, Stored<TaskCommandGroupData>("TaskCommandGroupEditor-ali").Count);

        Player.Type("CopyRemoteToLocal/UserName", "bob");
        Player.Click("CopyRemoteToLocal/CopyButton");
        Engine.RunFrames(3);
        // Copying to local replaces the local lists with bob's single cutscene and single group.
        Assert.Equal(new[] { "bobs" }, JsonSupport.LoadFromResources<CutsceneDataCollection>("AssetLoader/Collections/CutsceneInfo").cutsceneList.Select(c => c.name));
        Assert.Equal(new[] { "bobg" }, JsonSupport.LoadFromResources<TaskCommandGroupDataCollection>("AssetLoader/Collections/TaskCommandGroupInfo").taskCommandGroupList.Select(g => g.name));
        Assert.Empty(_errors);
    }

    [Fact]
    public void WithoutAnAnswerTheEditorSaysTheServerDidNotAnswer()
    {
        _server.Dispose();
        _server = null;
        StartEditor("ali");
        // With the server stopped, listing shows Waiting.., and 5.1 seconds later, just over five,
        // the no-answer message.
        Assert.Equal("Waiting..", Message());

        Engine.RunSeconds(5.1f);
        Assert.StartsWith("Serverdan beklenen cevap gelmedi", Message());
        Assert.Empty(Rows("CutsceneList/Scroll/Content"));

        // The list that did not load is asked for again once the server answers.
        _server = ContentServer.Start();
        Store("CutsceneEditor-ali", "intro", Intro());
        Player.Click("PromtOverlay/Panel/OkButton");
        Player.Click("CutsceneList/ListButton");
        Engine.RunFrames(2);
        Assert.Equal(new[] { "intro" }, Rows("CutsceneList/Scroll/Content"));
    }

    [Fact]
    public void AnUnansweredExistenceCheckIsNotTakenForAMissingCutscene()
    {
        Store("CutsceneEditor-ali", "intro", Intro());
        StartEditor("ali");
        Player.Click("CutsceneListItem(Clone)/EditButton");
        // The server stops after the cutscene is open, so the existence check on save goes
        // unanswered.
        _server.Dispose();
        Player.Click("CommandList/SaveButton");
        Engine.RunSeconds(5.1f);
        Assert.StartsWith("Serverdan beklenen cevap gelmedi", Message());

        _server = ContentServer.Start();
        Player.Click("PromtOverlay/Panel/OkButton");
        // With the server back, an unanswered check must not lead to a second intro, so the prompt
        // is gone and the list holds one intro.
        Engine.RunSeconds(5.1f);
        Assert.Null(Player.Find("PromtOverlay/Panel"));
        Assert.Equal(new[] { "intro" }, Rows("CutsceneList/Scroll/Content"));
    }

    private static void StartTestScene()
    {
        Scenes.Start("CutsceneTestScene");
        Engine.RunFrames(10);
        // Ten frames let the test scene load, and the curtain must be gone before any input.
        Assert.Null(Player.Find("CutsceneTestCanvas/Curtain"));
    }

    [Fact]
    public void TheTestScenePlaysACutsceneByName()
    {
        StartTestScene();
        Player.Type("CutsceneId", "JanetVisit");
        Player.Click("PlayCutsceneButton");
        // Play is disabled while the cutscene runs, and 20 seconds later it is enabled again.
        Assert.False(Player.Find("PlayCutsceneButton").GetComponent<Button>().interactable);
        Assert.NotNull(Player.Find("Janet"));

        Engine.RunSeconds(20);
        Assert.True(Player.Find("PlayCutsceneButton").GetComponent<Button>().interactable);
        Assert.Empty(_errors);
    }

    [Fact]
    public void TheTestScenePlaysATaskGroupAtOnce()
    {
        StartTestScene();
        Assert.Null(Player.Find("Plant/Visual/Base"));
        Player.Type("TaskGroupId", "Quest29Task1");
        // A task group applies at once: the plant base appears and the button stays enabled.
        Player.Click("PlayTaskGroupButton");

        Assert.NotNull(Player.Find("Plant/Visual/Base"));
        Assert.True(Player.Find("PlayTaskGroupButton").GetComponent<Button>().interactable);
        Assert.Empty(_errors);
    }

    [Fact]
    public void TheTestSceneProgressesToAQuest()
    {
        StartTestScene();
        Player.Type("QuestId", "30");
        // Progressing to quest 30 applies the visuals of earlier tasks: the plant, the repaired
        // counter and the green sofa.
        Player.Click("ProgressToQuestButton");

        Assert.NotNull(Player.Find("Plant/Visual/Base"));
        Assert.Contains("sprite CounterFixed", Player.ScreenText());
        Assert.Contains("sprite SofaGreen", Player.ScreenText());
        Assert.Empty(_errors);
    }

    [Fact]
    public void TheTestSceneLoadsAUsersRemoteData()
    {
        Store("CutsceneEditor-bob", "bobs", Cutscene("bobs",
            Command(1, typeof(CharacterCreateAndSet), "CharacterName", "Kyle", "RotationX", "0", "RotationY", "0", "RotationZ", "0", "PositionLocator", Door)));
        StartTestScene();
        Player.Type("DataUserName", "bob");
        Player.Click("LoadCutsceneDataButton");
        // After bob's data loads, his cutscene plays by name, and no prompt is left open.
        Engine.RunFrames(3);

        Player.Type("CutsceneId", "bobs");
        Player.Click("PlayCutsceneButton");
        Assert.NotNull(Player.Find("Kyle"));
        Assert.Null(Player.Find("PromtOverlay/Panel"));
        Assert.Empty(_errors);
    }
}
