/*
 * Runs cutscenes end to end on the headless engine. The constructor hooks the engine log before
 * starting the café scene, so every error or exception from setup onward lands in _errors. Each
 * test then builds CutsceneData from typed steps and plays it through the container's
 * CutsceneManager. It advances simulated time and inspects the UI hierarchy by path. Play returns
 * its flags before anything has run, so tests read them only after running the engine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Cutscenes played through CutsceneManager in the café's room, with the bindings that
/// MainSceneInstaller gives the cutscene commands.
/// </summary>
public class CutsceneTests : MainSceneTest, System.IDisposable
{
    /// <summary>
    /// Holds only the condition text of Error and Exception entries while this test instance lives.
    /// Tests assert that it is empty or that it holds one expected message.
    /// </summary>
    private readonly List<string> _errors = new List<string>();

    public CutsceneTests()
    {
        // Subscribed before StartCafe so that errors logged while the scene starts are captured
        // too.
        Application.logMessageReceived += OnLog;
        StartCafe();
    }

    /// <summary>
    /// Hides the base Dispose so that this class unsubscribes first. Application.logMessageReceived
    /// is a static event, so a handler left attached would keep adding to this list during later
    /// tests.
    /// </summary>
    public new void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        // Warnings and plain logs are ignored, and the stack trace is dropped.
        if (type == LogType.Error || type == LogType.Exception)
            _errors.Add(condition);
    }

    /// <summary>Plays a cutscene of the given steps; the first flag turns true when it has ended, the second when it has failed.</summary>
    private static bool[] Play(params CutsceneCommandData[] steps)
    {
        var data = new CutsceneData { name = "test" };
        data.commandDataList.AddRange(steps);
        // ended[0] is set on resolve and ended[1] on rejection. Both are written only from the
        // promise callbacks, so they stay false until the engine has run.
        var ended = new bool[2];
        // A step that throws while starting makes the exception escape this call before the array
        // is returned. AStepThatThrowsAsItStartsIsNotSkipped relies on this.
        SceneContainer.Resolve<CutsceneManager>().PlayCutSceneByData(data).Then(() => ended[0] = true).Catch(error => ended[1] = true);
        return ended;
    }

    /// <summary>
    /// The command is chosen by its type T and set up only through string parameters, so numbers
    /// and flags are passed as text such as "0.5" or "true".
    /// </summary>
    private static CutsceneCommandData Step<T>(int id, Dictionary<string, string> param) where T : CutsceneCommand
    {
        return new CutsceneCommandData { id = id, commandType = typeof(T), paramDict = param };
    }

    /// <summary>
    /// The path prefix of the instantiated dialog window under DialogCanvas. Unity adds the
    /// "(Clone)" suffix to instantiated copies.
    /// </summary>
    private const string Window = "DialogCanvas/DialogWindow(Clone)/";

    /// <summary>
    /// Read afresh on every access, so it returns the text typed so far.
    /// </summary>
    private static string DialogText
    {
        get { return Player.Find(Window + "DialogArea/Text").GetComponent<Text>().text; }
    }

    [Fact]
    public void ADialogShowsItsLinesOneByOneAndItsStepEndsOnTheLastNext()
    {
        bool[] ended = Play(Step<StartDialog>(1, new Dictionary<string, string> { { "DialogId", "A1_Task0" } }));
        // Half a second is not enough for the first line to finish typing, which the next
        // assertion depends on.
        Engine.RunSeconds(0.5f);

        // The first tap finishes the typing, the next goes on to the next line.
        Assert.NotEqual("Oh, hello there! Welcome to our little café... or to what is left of it.", DialogText);
        Player.Tap(Window + "NextButton");
        Assert.Equal("Oh, hello there! Welcome to our little café... or to what is left of it.", DialogText);
        Player.Tap(Window + "NextButton");
        // Two seconds let the next line type out in full.
        Engine.RunSeconds(2);
        Assert.Equal("Don't mind the mess. We are going to fix this place up!", DialogText);
        Assert.Equal("Kyle", Player.Find("SpeakerR1/NameBanner/Text").GetComponent<Text>().text);
        Assert.Null(Player.Find(Window + "SkipButton"));

        Player.Tap(Window + "NextButton");
        Engine.RunSeconds(2);
        Assert.Equal("I'm Meg, and this is Kyle. And you are...?", DialogText);
        // Even once the last line is shown, the step has not ended; it waits for one more tap.
        Assert.False(ended[0]);

        Player.Tap(Window + "NextButton");
        Engine.RunSeconds(1);
        Assert.True(ended[0]);
        Assert.Null(Player.Find(Window + "NextButton"));
        // Closing is checked through the dialog area's animator state on layer 0, not only by the
        // button disappearing.
        Assert.True(Player.Find(Window + "DialogArea").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Disabled_DialogBox"));
        Assert.Empty(_errors);
    }

    [Fact]
    public void AStepThatThrowsAsItStartsIsNotSkipped()
    {
        // A locator description whose name is not on the scene, so CharacterWalkTo cannot find its
        // target.
        const string nowhere = "{\"areaId\":1,\"locatorType\":2,\"name\":\"Nowhere\"}";

        // The exception escapes Play itself, and the wait step after it never runs.
        Assert.Throws<System.NullReferenceException>(() => Play(
            Step<CharacterWalkTo>(1, new Dictionary<string, string> { { "CharacterName", "MegFinal" }, { "TargetLocator", nowhere } }),
            Step<CutsceneWait>(2, new Dictionary<string, string> { { "Duration", "0.5" } })));

        Assert.Contains("CharacterWalkTo cutscene command , targetLocator :" + nowhere + " not found on the scene", _errors);
        // Even though the exception escaped, the manager is left with no running cutscene.
        Assert.False(CutsceneManager.Instance.IsAnyCutsceneRunning());
    }

    [Fact]
    public void AStepThatFailsLaterFailsItsCutsceneAndFreesTheManager()
    {
        const string nowhere = "{\"areaId\":1,\"locatorType\":2,\"name\":\"Nowhere\"}";
        bool[] ended = Play(
            Step<CutsceneWait>(1, new Dictionary<string, string> { { "Duration", "0.2" } }),
            Step<CharacterWalkTo>(2, new Dictionary<string, string> { { "CharacterName", "MegFinal" }, { "TargetLocator", nowhere } }));
        // The 0.2 s wait runs first, so the walk step fails only after the cutscene is under way.
        Engine.RunSeconds(1);

        // The rejection sets the second flag, frees the manager and leaves item interaction
        // enabled.
        Assert.True(ended[1]);
        Assert.False(CutsceneManager.Instance.IsAnyCutsceneRunning());
        Assert.True(FluxCore.SingletonComponent<ItemInteractionManager>.Instance.IsEnabled);
    }

    [Fact]
    public void ASitStepForACharacterThatCannotSitLogsAndEnds()
    {
        bool[] ended = Play(Step<CharacterSit>(1, new Dictionary<string, string> { { "CharacterName", "Kyle" }, { "ItemId", "1" }, { "Instant", "true" } }));
        // Only two frames run, so the step has to log and end almost at once rather than hang.
        Engine.RunFrames(2);

        Assert.True(ended[0]);
        // Only the end of the logged message is matched.
        Assert.Contains(_errors, error => error.EndsWith(" cant sit. yet!"));
    }

    [Fact]
    public void ABlockerLeftWhileItSlidesInShowsOnItsNextEntry()
    {
        // Built by hand with an Image child and outside any cutscene, so BlockerArea is tested
        // alone.
        var blocker = new GameObject("Blocker").AddComponent<BlockerArea>();
        blocker.image = new GameObject("Image").AddComponent<Image>();
        blocker.image.transform.SetParent(blocker.transform);

        blocker.Enter();
        Engine.RunSeconds(0.2f);
        // Exit comes 0.2 s into the entry, while it is still sliding in. The next Enter must still
        // leave the object active.
        blocker.Exit();
        Engine.RunSeconds(1);
        blocker.Enter();
        Engine.RunSeconds(1);

        Assert.True(blocker.gameObject.activeSelf);
    }

    [Fact]
    public void TheNewRecipeCutsceneOffersALockedFoodAndEndsOnceItIsUnlocked()
    {
        bool ended = false;
        // Played by name, so the steps come from the game's data and not from Step records.
        CutsceneManager.Instance.PlayCutsceneByName("A1_NewRecipe").Then(() => ended = true);
        Engine.RunSeconds(1);

        // Unlocking the coffee entry is what lets this cutscene finish.
        Player.Click("Food_coffee/UnlockButton");
        Engine.RunSeconds(1);

        Assert.True(FoodManager.Instance.IsUnlocked("coffee"));
        Assert.True(ended);
    }
}
