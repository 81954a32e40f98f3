/*
 * Exercises PopupManager, the HUD's keyed show and hide, and LoadingManager scene changes inside a
 * main-scene test. The constructor hooks the Unity log into _log and registers two empty scenes
 * whose ReadyOnStart component fires SceneReadySignal at its first Start. It then loads SceneA and
 * runs a frame, so each test begins in a scene that has reported itself ready. DataConflict and
 * Confirmation build the popup data the tests show, and Dispose unhooks the log handler before the
 * base teardown.
 */
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Match3;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

/// <summary>Popups through PopupManager, the HUD's keyed hiding, and scene changes through the curtain.</summary>
public class PopupTests : MainSceneTest, System.IDisposable
{
    /// <summary>A scene's loader: the scene is ready at its first Start.</summary>
    private class ReadyOnStart : MonoBehaviour
    {
        /// <summary>
        /// Set by injection from the scene's SceneContext; Start uses it without a null check.
        /// </summary>
        [Inject] private SceneReadySignal _sceneReadySignal = null;

        private void Start()
        {
            // Firing the signal at the first Start reports the scene ready at once, which lets the
            // curtain open without delay in the scene-change test.
            _sceneReadySignal.Fire();
        }
    }

    /// <summary>
    /// Text of every Unity log message seen while a test runs, kept so a test can assert that a
    /// message never appeared.
    /// </summary>
    private readonly List<string> _log = new List<string>();

    public PopupTests()
    {
        Application.logMessageReceived += OnLog;
        Scenes.RegisterAll();
        foreach (string scene in new[] { "SceneA", "SceneB" })
        {
            // Each registered scene is built from code: a SceneContext for injection, an
            // EventSystem for clicks, and the ReadyOnStart loader.
            Engine.RegisterScene(scene, () =>
            {
                new GameObject("SceneContext").AddComponent<SceneContext>();
                new GameObject("EventSystem").AddComponent<EventSystem>();
                new GameObject("SceneLoader").AddComponent<ReadyOnStart>();
            });
        }
        SceneManager.LoadScene("SceneA");
        // One frame lets SceneA start, so its ReadyOnStart has fired before a test begins.
        Engine.RunFrames(1);
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        _log.Add(condition);
    }

    private static LoadDataSelectionPopupData DataConflict(System.Action<bool> choose)
    {
        // The local data has level 7 and 120 under key "1", the remote data level 3 and 40, so
        // each panel's source can be told apart.
        var local = new Dictionary<string, SerializableData>
        {
            { "Common", new FluxCommonData { Level = 7 } },
            { "Inventory", new FluxInventoryData { Score = new Dictionary<string, int> { { "1", 120 } } } }
        };
        var remote = new Dictionary<string, SerializableData>
        {
            { "Common", new FluxCommonData { Level = 3 } },
            { "Inventory", new FluxInventoryData { Score = new Dictionary<string, int> { { "1", 40 } } } }
        };
        return new LoadDataSelectionPopupData("LoadDataSelectionPopup", local, remote, choose);
    }

    private static ConfirmationPopupData Confirmation(System.Action accept)
    {
        // Built with a null fourth argument and one accept action; the tests find this dialog with
        // only OneButton/OkButton.
        return new ConfirmationPopupData("ConfirmationPopup", "ui.popup.confirmation.appuid.conflict.restart.title",
            "ui.popup.confirmation.appuid.conflict.restart.definition", null, accept, "ui.popup.confirmation.appuid.conflict.button.ok");
    }

    [Fact]
    public void APopupIsInjectedAndHasItsDataBeforeStartAndClosesOnHide()
    {
        // Stays null until the popup reports a choice, so the assert can tell a false choice from
        // no choice.
        bool? keptDevice = null;
        LoadDataSelectionPopup popup = Popups.Show<LoadDataSelectionPopup>(DataConflict(device => keptDevice = device));
        Engine.RunFrames(1);
        // The Device panel shows the local level 7 and the Saved panel the remote 40.
        Assert.Equal("7", TextOf("LoadDataSelectionPopup/Panel/Device/Level"));
        Assert.Equal("40", TextOf("LoadDataSelectionPopup/Panel/Saved/Coin"));

        // The choice is confirmed through the injected popup manager.
        Player.Toggle("LoadDataSelectionPopup/Panel/Device/LocalToggle", true);
        // Choosing opens a ConfirmationPopup first, and the choice reaches the callback only after
        // Accept.
        Player.Click("LoadDataSelectionPopup/Panel/ChooseButton");
        Assert.True(Popups.IsOpen<ConfirmationPopup>());
        Player.Click("ConfirmationPopup/Panel/TwoButtons/AcceptButton");
        Engine.RunFrames(1);

        Assert.Equal(true, keptDevice);
        // Unity's == null check is true once the popup's object has been destroyed after hiding.
        Assert.True(popup == null);
        Assert.False(Popups.IsOpen<DataSelectionPopup>());
        // Hiding must destroy the popup without logging a message containing "destroyed with
        // Destroy".
        Assert.DoesNotContain(_log, line => line.Contains("destroyed with Destroy"));
    }

    [Fact]
    public void UsingTheBoosterRecommendedAfterALossSelectsItOnTheOneLevelEntry()
    {
        // Unlocks the rainbow booster and grants one, so that a recommendation for it can be used.
        Resolve<UnlockManager>().Unlock(UnlockType.Booster, (int)BoosterType.Rainbow);
        Resolve<InventoryManager>().Process(new ExchangeData(ExchangeType.Booster, (int)BoosterType.Rainbow, 1));
        Match3ObstacleTests.Play(Match3ObstacleTests.Board("1234/2341/3412", TargetType.Color1, 10));
        // Failing the level and then closing the out-of-moves popup leads to the booster
        // recommendation.
        StateManager.Instance.DebugFail();
        Engine.RunSeconds(2f);
        Player.Click("LevelOutOfMovesPopup/Panel/CloseButton");
        Engine.RunSeconds(1f);

        Player.Click("BoosterRecommendationPopup/Panel/UseButton");
        Engine.RunFrames(2);

        // Exactly one LevelEnterPopup must exist, with the rainbow booster already selected.
        Assert.Single(Object.FindObjectsOfType<LevelEnterPopup>());
        Assert.NotNull(Player.Find("LevelEnterPopup/Panel/Boosters/RainbowBooster/Selected"));
    }

    [Fact]
    public void UnderAQueueLockAPopupWithoutDataWaitsAndOneShownWithItsDataOpens()
    {
        // A queue lock under the key "cutscene" holds back popups shown without data.
        Popups.AddQueueLock("cutscene");
        NoStarPopup waiting = Popups.Show<NoStarPopup>();
        Popups.Show<ConfirmationPopup>(Confirmation(null));
        Engine.RunFrames(2);
        // Two frames on, the dataless popup is still inactive, while the confirmation with its
        // data is open and shows its resolved title.
        Assert.False(waiting.gameObject.activeInHierarchy);
        Assert.False(Popups.IsOpen<NoStarPopup>());
        Assert.Equal("Account Changed", TextOf("ConfirmationPopup/Panel/Title"));

        // Removing the same key releases the queue, and one frame later the waiting popup is open.
        Popups.RemoveQueueLock("cutscene");
        Engine.RunFrames(1);
        Assert.True(waiting.gameObject.activeInHierarchy);
        Assert.True(Popups.IsOpen<NoStarPopup>());
    }

    [Fact]
    public void TheBackKeyReachesTheTopPopupAndTheConfirmationIgnoresIt()
    {
        Popups.Show<LoadDataSelectionPopup>(DataConflict(device => { }));
        Popups.Show<ConfirmationPopup>(Confirmation(null));
        Engine.RunFrames(1);

        // Escape goes to the top popup, the confirmation, which ignores it, so both popups stay
        // open.
        Player.Key(KeyCode.Escape);
        Engine.RunFrames(1);
        Assert.True(Popups.IsOpen<ConfirmationPopup>());
        Assert.True(Popups.IsOpen<LoadDataSelectionPopup>());

        Player.Click("ConfirmationPopup/Panel/OneButton/OkButton");
        // With the confirmation gone, Escape reaches the data-selection popup, which closes and
        // whose object is destroyed.
        Player.Key(KeyCode.Escape);
        Engine.RunFrames(1);
        Assert.False(Popups.IsOpen<LoadDataSelectionPopup>());
        Assert.Null(Player.Find("LoadDataSelectionPopup"));
    }

    [Fact]
    public void TheConfirmationHidesBeforeItsAcceptCallbackRuns()
    {
        int accepted = 0;
        // Starts as true, so only a callback that ran with the confirmation already hidden can
        // turn it false.
        bool openWhenAccepted = true;
        Popups.Show<ConfirmationPopup>(Confirmation(() =>
        {
            accepted++;
            openWhenAccepted = Popups.IsOpen<ConfirmationPopup>();
        }));
        Engine.RunFrames(1);
        // With one accept action, the dialog has neither the two-button row nor a close button.
        Assert.Null(Player.Find("ConfirmationPopup/Panel/TwoButtons"));
        Assert.Null(Player.Find("ConfirmationPopup/Panel/CloseButton"));

        Player.Click("ConfirmationPopup/Panel/OneButton/OkButton");
        // The click runs the callback at once, without a frame; by then the popup is hidden and
        // its object is gone.
        Assert.Equal(1, accepted);
        Assert.False(openWhenAccepted);
        Assert.Null(Player.Find("ConfirmationPopup"));
    }

    [Fact]
    public void TheHudStaysHiddenUntilEveryKeyIsShownAgain()
    {
        var canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(Canvas));
        GameObject view = Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainUI/Hud"), canvas.transform);
        view.name = "Hud";
        var hud = view.GetComponent<HudController>();
        Assert.NotNull(Player.Find("Hud/Top"));

        // Hiding is counted per key: with two keys hidden and one shown again, the top bar stays
        // hidden until the second key is shown too.
        hud.Hide("SettingsPopup");
        hud.Hide("StarInfoPopup");
        hud.Show("SettingsPopup");
        Assert.Null(Player.Find("Hud/Top"));
        hud.Show("StarInfoPopup");
        Assert.NotNull(Player.Find("Hud/Top/CoinButton"));
        Assert.NotNull(Player.Find("Hud/Menu"));

        // HideAllExceptTop keeps the top bar and hides the menu, the settings button is hidden
        // under its own key, and each returns when its key is shown.
        hud.HideAllExceptTop("LivesPopup");
        hud.HideSettingsButton("BankPopup");
        Assert.NotNull(Player.Find("Hud/Top/LifeButton"));
        Assert.Null(Player.Find("Hud/Menu"));
        Assert.Null(Player.Find("Hud/Top/SettingsButton"));
        hud.ShowAllExceptTop("LivesPopup");
        hud.ShowSettingsButton("BankPopup");
        Assert.NotNull(Player.Find("Hud/Menu"));
        Assert.NotNull(Player.Find("Hud/Top/SettingsButton"));
    }

    [Fact]
    public void AMenuButtonComesBackWhenADialogEndsDuringItsFadeOut()
    {
        var canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(Canvas));
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainUI/Hud"), canvas.transform).name = "Hud";
        Engine.RunFrames(1);
        // The HUD needs one frame to start before its task button is looked up.
        var button = Player.Find("Hud/Menu/TaskButton").GetComponent<TaskButton>();

        // DialogEnded arrives 0.1 seconds into the fade that DialogStarted begins; half a second
        // later the button must be active and fully opaque.
        button.DialogStarted(null);
        Engine.RunSeconds(0.1f);
        button.DialogEnded(null);
        Engine.RunSeconds(0.5f);
        Assert.True(button.gameObject.activeSelf);
        Assert.Equal(1f, button.image.color.a);
    }

    [Fact]
    public void ASceneChangeGoesThroughTheCurtainAndEndsWithOnlyTheTargetScene()
    {
        Engine.RunFrames(2);
        // LoadingManager first switches to LoadingScene and shows the curtain, while SceneA stays
        // loaded.
        LoadingManager.Instance.Load("SceneB");
        Engine.RunFrames(1);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Assert.True(SceneManager.GetSceneByName("SceneA").isLoaded);
        Assert.NotNull(Player.Find("LoadingCanvas/LoadingCurtain"));

        // The old scene goes only once the curtain is closed.
        Engine.RunSeconds(0.4f);
        // SceneA is still loaded at 0.4 seconds and gone by 0.6, with SceneB active and loading
        // still under way.
        Assert.True(SceneManager.GetSceneByName("SceneA").isLoaded);
        Engine.RunSeconds(0.2f);
        Assert.False(SceneManager.GetSceneByName("SceneA").isLoaded);
        Assert.Equal("SceneB", SceneManager.GetActiveScene().name);
        Assert.True(LoadingManager.Instance.IsLoading());

        // SceneB is ready at once: the curtain opens and the loading scene goes.
        Engine.RunSeconds(1f);
        // Once SceneB's ReadyOnStart fires, the curtain opens and the loading scene unloads,
        // leaving SceneB as the only scene.
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal("SceneB", SceneManager.GetActiveScene().name);
        Assert.False(LoadingManager.Instance.IsLoading());
        Assert.Null(Player.Find("LoadingCurtain"));
    }

    public new void Dispose()
    {
        // Unhooked before the base teardown, because logMessageReceived is static and would
        // otherwise keep writing into a finished test's list.
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }
}
