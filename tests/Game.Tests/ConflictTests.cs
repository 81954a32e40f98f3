/*
 * Tests what the game does at start when the local save file and the save server's copy disagree.
 * Save builds the three stored sections, Common, Inventory and Quest, with quest 29 accepted. Each
 * test writes one version locally through FluxStorage and another remotely through RemoteSave
 * under a user id, then starts the game and answers the selection or account popup. A chosen save
 * must be in the live managers at once and survive Engine.Reset, and a changed account must stop
 * remote writes.
 */
using System.Collections.Generic;
using com.calnero.core.objective;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.quests;
using FluxCore.DataGenerator;
using FluxCore.DataProcessing.AdvancedStorage;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

/// <summary>A local save that differs from the save server's, as the game meets it at start.</summary>
public class ConflictTests : MainSceneTest
{
    /// <summary>A save with quest 29 accepted and its first task in the given state.</summary>
    private static Dictionary<string, SerializableData> Save(int level, int coins, TaskState firstTask = TaskState.Ready, int lives = 5)
    {
        // Task 2901 is quest 29's first task, which is why a later check expects 2902 next.
        var quest = new FluxQuestData { acceptedQuests = { 29 } };
        quest.activeQuests[29] = QuestStateType.Accepted;
        quest.taskStates[2901] = firstTask;
        // Score keys "1", "2" and "3" hold the coins, a second score fixed at 5, and the lives;
        // for example, Save(3, 40) stores level 3 with 40 coins and 5 lives.
        return new Dictionary<string, SerializableData>
        {
            { "Common", new FluxCommonData { Level = level } },
            { "Inventory", new FluxInventoryData { Score = new Dictionary<string, int> { { "1", coins }, { "2", 5 }, { "3", lives } } } },
            { "Quest", quest }
        };
    }

    [Fact]
    public void DifferentSavesAreOfferedInTheCafeAfterTheCutsceneAndTheChoiceIsKept()
    {
        string data = Engine.DataPath;
        // The same user id locally and remotely makes this a save conflict, not an account change.
        PlayerPrefs.SetString("FluxAppUserID", "player-1");
        FluxStorage.Write("FluxData.json", Save(7, 120));
        new RemoteSave { AppUserId = "player-1", FluxData = Save(3, 40) }.Save();
        // A cutscene set as current holds the popup back; clearing currentCutscene further down
        // releases it.
        var cutscenes = new CutsceneManager();
        cutscenes.SetCutScene(new Cutscene());

        // SplashScene gets only a SceneContext, and the popup must not show there either.
        Engine.RegisterScene("SplashScene", () =>
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
        });
        SceneManager.LoadScene("SplashScene");
        Engine.RunFrames(5);
        Assert.Null(Player.Find("LoadDataSelectionPopup"));
        StartMainScene();
        Assert.Null(Player.Find("LoadDataSelectionPopup"));
        cutscenes.currentCutscene = null;
        Engine.RunFrames(1);

        // Device shows the local save (level 7, 120 coins), and Saved shows the server's (level 3,
        // 40 coins).
        Assert.Equal("7", TextOf("LoadDataSelectionPopup/Panel/Device/Level"));
        Assert.Equal("120", TextOf("LoadDataSelectionPopup/Panel/Device/Coin"));
        Assert.Equal("3", TextOf("LoadDataSelectionPopup/Panel/Saved/Level"));
        Assert.Equal("40", TextOf("LoadDataSelectionPopup/Panel/Saved/Coin"));
        Player.Toggle("LoadDataSelectionPopup/Panel/Saved/RemoteToggle", true);
        Player.Click("LoadDataSelectionPopup/Panel/ChooseButton");
        // Choosing asks for confirmation before the data is replaced.
        Player.Click("ConfirmationPopup/Panel/TwoButtons/AcceptButton");
        Assert.Null(Player.Find("LoadDataSelectionPopup"));
        Assert.Equal(40, Resolve<InventoryManager>().GetValue(ExchangeType.Score, ScoreType.Coin));

        // Resetting on the same data path shows the choice was stored: no popup appears and level
        // 3 with 40 coins remains.
        Engine.Reset(data);
        StartMainScene();
        Assert.Null(Player.Find("LoadDataSelectionPopup"));
        Assert.Equal(3, DataManager.Instance.GetFluxData<FluxCommonData>("Common").Level);
        Assert.Equal(40, Resolve<InventoryManager>().GetValue(ExchangeType.Score, ScoreType.Coin));
    }

    [Fact]
    public void TheChosenSavedGameIsInPlayAtOnceAndTheNextTaskBuildsOnIt()
    {
        PlayerPrefs.SetString("FluxAppUserID", "player-1");
        FluxStorage.Write("FluxData.json", Save(7, 120, TaskState.Completed));
        new RemoteSave { AppUserId = "player-1", FluxData = Save(3, 40, TaskState.Ready, 3) }.Save();
        StartCafe();

        Player.Toggle("LoadDataSelectionPopup/Panel/Saved/RemoteToggle", true);
        Player.Click("LoadDataSelectionPopup/Panel/ChooseButton");
        Player.Click("ConfirmationPopup/Panel/TwoButtons/AcceptButton");
        // Three seconds let the switch reach the HUD counter.
        Engine.RunSeconds(3f);
        Assert.Equal("40", TextOf("Hud/Top/CoinButton/Count"));
        // The chosen save's missing lives refill, as after a restart.
        Engine.RunSeconds(1201f);
        Assert.Equal(4, Resolve<LifeManager>().GetLife());

        Player.Click("Hud/Menu/TaskButton");
        Engine.RunSeconds(0.5f);
        Player.Click("TaskItem_29/TaskButton");
        Engine.RunSeconds(1.5f);
        ActiveQuest quest = QuestManager.Instance.activeQuestCollection.FindActiveQuestById(29);
        // The chosen save had task 2901 Ready, and after the task is opened the active task is
        // 2902.
        Assert.Equal(2902, ExtendedQuestManager.Instance.GetActiveTask(quest).TaskId);
    }

    [Fact]
    public void AnAppUserIdConflictStopsSendingAndAsksForARestart()
    {
        PlayerPrefs.SetString("FluxAppUserID", "player-1");
        // A server save owned by another id is an account change, not a save choice.
        new RemoteSave { AppUserId = "player-2" }.Save();
        new CutsceneManager();

        StartMainScene();
        Assert.Equal("Account Changed", TextOf("ConfirmationPopup/Panel/Title"));
        // The local user id is deleted, so this device no longer names the server's account.
        Assert.False(PlayerPrefs.HasKey("FluxAppUserID"));

        // This device's progress no longer goes to the other account's save.
        Resolve<InventoryManager>().Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 10));
        Assert.Equal(10, Resolve<InventoryManager>().GetValue(ExchangeType.Score, ScoreType.Coin));
        // The coin change stays local, and the server copy's data remains empty.
        Assert.Empty(RemoteSave.Load().FluxData);

        Player.Click("ConfirmationPopup/Panel/OneButton/OkButton");
        // OK on the account popup asks the engine to quit.
        Assert.True(Engine.QuitRequested);
    }
}
