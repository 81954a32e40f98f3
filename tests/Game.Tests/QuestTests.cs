/*
 * Drives the quest chain through the café scene, the HUD task button and the TasksPopup rows,
 * checking the state kept by QuestManager, ExtendedQuestManager and InventoryManager. Each test
 * starts the café and may set up quests or the star count directly. It then clicks through the UI
 * and waits for the animations to finish. Restarts use Engine.Reset on the saved data path, and
 * the clock is moved through Timestamp.Offset, which Dispose sets back to zero so later tests see
 * unshifted time.
 */
using System;
using System.Linq;
using com.calnero.core.objective;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.quests;
using FluxCore.Adaptors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The quest chain as the player meets it: the HUD's task button, the task list's rows and the
/// quest flow of ExtendedQuestManager, in the café as the host starts it.
/// </summary>
public class QuestTests : MainSceneTest, IDisposable
{
    private static ExtendedQuestManager Quests
    {
        get { return ExtendedQuestManager.Instance; }
    }

    private static InventoryManager Inventory
    {
        get { return Resolve<InventoryManager>(); }
    }

    private static void SetStars(int stars)
    {
        // Processes the difference to the wanted count, so the balance ends at stars whatever it
        // held before: from 2, SetStars(5) adds 3 and SetStars(0) takes 2.
        Inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Star, stars - Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Star)));
    }

    private static ActiveQuest Active(int questId)
    {
        // Returns null once the quest has left the active list, as the tests assert after
        // finishing one.
        return QuestManager.Instance.activeQuestCollection.FindActiveQuestById(questId);
    }

    /// <summary>Opens the task list from the HUD and waits until its rows can be clicked.</summary>
    private static void OpenTaskList()
    {
        Player.Click("Hud/Menu/TaskButton");
        // Half a second lets the list open far enough for its rows to take clicks.
        Engine.RunSeconds(0.5f);
    }

    public new void Dispose()
    {
        // Tests move the clock forward through the offset, and resetting it keeps later tests on
        // unshifted time.
        Timestamp.Offset = TimeSpan.Zero;
        base.Dispose();
    }

    [Fact]
    public void TheTaskButtonOpensTheTaskListAndSeeingItAcceptsTheNewQuest()
    {
        StartCafe();
        // Before the list is seen, quest 29 is Active and the button carries the new-quest badge;
        // seeing the list makes the quest Accepted and removes the badge.
        Assert.Equal(QuestStateType.Active, Active(29).QuestState);
        Assert.NotNull(Player.Find("Hud/Menu/TaskButton/NewQuestBadge"));

        OpenTaskList();

        Assert.Equal("Clean up the entrance for Bruno", TextOf("TasksPopup/Panel/TasksTab/Items/TaskItem_29/Description"));
        Assert.Equal("1", TextOf("TaskItem_29/TaskButton/StarArea/Price"));
        // The first task costs one star, and none of the quest's two tasks is done yet.
        Assert.Equal("0/2", TextOf("TaskItem_29/Slider/Label"));
        Assert.Equal(QuestStateType.Accepted, Active(29).QuestState);
        Assert.Null(Player.Find("Hud/Menu/TaskButton/NewQuestBadge"));
    }

    [Fact]
    public void TheNewQuestBadgeShowsAgainAfterARestart()
    {
        // The data path is kept so the reset restarts on the same saved data.
        string data = Engine.DataPath;
        StartCafe();
        Engine.Reset(data);
        // Terminals is a static collection, emptied so the second start does not see entries left
        // from the first.
        DropFloatController.Terminals.Clear();

        StartCafe();

        // The list was never opened in the first run, so after the restart the quest is still
        // Active and shows its badge.
        Assert.Equal(QuestStateType.Active, Active(29).QuestState);
        Assert.NotNull(Player.Find("Hud/Menu/TaskButton/NewQuestBadge"));
    }

    [Fact]
    public void CompletingATaskPaysItsStarsRunsItsGroupAndTheQuestMovesOn()
    {
        StartCafe();
        Assert.Null(Player.Find("Plant/Visual/Base/SpritePart1/Sprite"));
        SetStars(5);
        OpenTaskList();

        Player.Click("TaskItem_29/TaskButton");
        Engine.RunSeconds(2f);

        // One star is paid, taking the balance from 5 to 4.
        Assert.Equal(4, Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Star));
        // The task's group makes the plant appear.
        Assert.Equal("Plant", Player.Find("Plant/Visual/Base/SpritePart1/Sprite").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(Player.Find("TasksPopup"));
        // The active task moves on to 2902, which costs 2 stars, and progress reads 1 of 2.
        Assert.Equal(2902, Quests.GetActiveTask(Active(29)).TaskId);
        OpenTaskList();
        Assert.Equal("2", TextOf("TaskItem_29/TaskButton/StarArea/Price"));
        Assert.Equal("1/2", TextOf("TaskItem_29/Slider/Label"));
    }

    [Fact]
    public void TooFewStarsOpenTheNoStarPopupAndPayNothing()
    {
        StartCafe();
        // With no stars, clicking the task closes the list and opens NoStarPopup instead of
        // paying, and the task stays Ready.
        SetStars(0);
        OpenTaskList();

        Player.Click("TaskItem_29/TaskButton");
        Engine.RunFrames(2);

        Assert.NotNull(Player.Find("NoStarPopup"));
        Assert.Null(Player.Find("TasksPopup"));
        Assert.Equal(TaskState.Ready, Quests.GetActiveTask(Active(29)).State);
    }

    [Fact]
    public void FinishingAQuestPaysItsRewardsAndActivatesTheNextOne()
    {
        StartCafe();
        ActiveQuest quest = Active(29);
        // The first task is completed directly, so the click below finishes the quest with its
        // second task.
        Quests.CompleteTask(quest.ActiveTaskList[0]);
        int coins = Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Coin);
        SetStars(5);
        OpenTaskList();

        Player.Click("TaskItem_29/TaskButton");
        Engine.RunSeconds(1.5f);

        // The second task costs two stars, taking 5 to 3, and the quest's reward adds 50 coins.
        Assert.Equal(3, Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Star));
        Assert.Equal(coins + 50, Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Coin));
        Assert.True(QuestManager.Instance.questCollection.FindQuestById(29).isCompleted);
        Assert.Null(Active(29));
        // Quest 29 leaves the active list, and quest 30 becomes Active with the badge shown again.
        Assert.Equal(QuestStateType.Active, Active(30).QuestState);
        Assert.NotNull(Player.Find("Hud/Menu/TaskButton/NewQuestBadge"));
    }

    [Fact]
    public void ATimedTaskCountsDownAcrossARestartAndIsThenClaimedFree()
    {
        string data = Engine.DataPath;
        StartCafe();
        // Quest 29 is completed directly, and quest 30 is activated in its place.
        QuestManager.Instance.CompleteQuest(Active(29));
        Quests.ActivateNextQuest();
        SetStars(5);
        OpenTaskList();
        Assert.Equal("5:00", TextOf("TaskItem_30/TimerArea/Timer"));

        // Starting the timed task pays two stars, taking 5 to 3, puts the task in Timing and opens
        // TimedTaskPopup at 5:00.
        Player.Click("TaskItem_30/TaskButton");
        Engine.RunSeconds(1.5f);
        Assert.Equal(3, Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Star));
        Assert.Equal(TaskState.Timing, Active(30).ActiveTaskList[0].State);
        Assert.Equal("5:00", TextOf("TimedTaskPopup/Panel/Timer"));

        // The wait goes on while the game is closed and ends at the next start.
        Engine.Reset(data);
        DropFloatController.Terminals.Clear();
        // Six minutes is past the five-minute timer, so the task is TimeSuccess as soon as the
        // café starts again.
        Timestamp.Offset = TimeSpan.FromMinutes(6);
        StartCafe();
        Assert.Equal(TaskState.TimeSuccess, Active(30).ActiveTaskList[0].State);
        OpenTaskList();
        Assert.Equal("Do!", TextOf("TaskItem_30/TaskButton/DoItArea/Label"));

        // Claiming a finished timer pays nothing: stars stay at 3, quest 30 ends and quest 94
        // becomes active.
        Player.Click("TaskItem_30/TaskButton");
        Engine.RunFrames(2);
        Assert.Equal(3, Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Star));
        Assert.Null(Active(30));
        Assert.NotNull(Active(94));
    }

    [Fact]
    public void ATimedTaskEndingWhileACompletedQuestIsListedRefillsItsRow()
    {
        StartCafe();
        // Quest 29 is marked Completed in place, so it stays in the active list while quest 30 is
        // activated beside it.
        Active(29).QuestState = QuestStateType.Completed;
        QuestManager.Instance.ActivateQuest(30);
        // The timer starts with an empty callback, then the clock is moved past it while the list
        // is open; within 1.5 seconds the row must show its Do! state.
        Quests.StartQuestTimer(Active(30).ActiveTaskList[0], () => { });
        OpenTaskList();

        Timestamp.Offset = TimeSpan.FromMinutes(6);
        Engine.RunSeconds(1.5f);

        Assert.Equal("Do!", TextOf("TaskItem_30/TaskButton/DoItArea/Label"));
    }

    [Fact]
    public void FinishingAnEpisodeAndThenItsAreaShowsTheirPopups()
    {
        StartCafe();
        QuestManager.Instance.CompleteQuest(Active(29));
        Quests.ActivateNextQuest();

        // Completing quest 30's task ends an episode and opens its popup with the amount x100.
        Quests.CompleteTask(Active(30).ActiveTaskList[0]);
        Engine.RunFrames(2);

        Assert.Equal("Episode Complete!", TextOf("EpisodeCompletePopup/Panel/Title"));
        Assert.Equal("x100", TextOf("EpisodeCompletePopup/Panel/Rewards/Reward/Amount"));
        Player.Click("EpisodeCompletePopup/Panel/OkButton");
        Engine.RunFrames(2);
        Assert.Null(Player.Find("EpisodeCompletePopup"));

        // Quest 94 is not the last of episode 2; quest 95 ends it and area 1.
        Quests.CompleteTask(Active(94).ActiveTaskList[0]);
        Engine.RunFrames(2);
        Assert.Null(Player.Find("EpisodeCompletePopup"));
        Quests.CompleteTask(Active(95).ActiveTaskList[0]);
        Engine.RunFrames(2);

        Assert.Equal("Area Complete!", TextOf("EpisodeCompletePopup/Panel/Title"));
        // After the area ends, no quest is left active.
        Assert.Empty(QuestManager.Instance.activeQuestCollection.GetActiveQuests());
    }

    [Fact]
    public void TheQuestCheatJumpsBackToTheEndOfAnEpisode()
    {
        StartCafe();
        QuestManager.Instance.CompleteQuest(Active(29));
        // Quests 29 and 30 are completed, and the next quest is activated, before the cheat is
        // used.
        QuestManager.Instance.CompleteQuest(QuestManager.Instance.ActivateQuest(30));
        Quests.ActivateNextQuest();
        Popups.Show<CheatPopup>();
        Engine.RunFrames(1);
        // Releasing a pointer on the CheatQuest item opens its argument list.
        EventSystem.current.Release(Player.Find("CheatPopup/Panel/CheatList").GetComponentsInChildren<CheatButtonItem>()
            .Single(item => item.GetComponentInChildren<Text>().text == "CheatQuest").gameObject);

        Engine.RunFrames(1);
        // The argument is chosen by releasing on the parent of the label with that text.
        EventSystem.current.Release(Player.Find("CheatView/Arguments").GetComponentsInChildren<Text>()
            .First(label => label.text == "End Of The Old Café").transform.parent.gameObject);
        // Reloading MainScene and running 15 frames lets the reset quest state load.
        SceneManager.LoadScene("MainScene");
        Engine.RunFrames(15);

        // Quest 29 stays completed, quest 30 is undone and Active again, and quest 94 is no longer
        // active.
        Assert.True(QuestManager.Instance.questCollection.FindQuestById(29).isCompleted);
        Assert.False(QuestManager.Instance.questCollection.FindQuestById(30).isCompleted);
        Assert.Null(Active(94));
        Assert.Equal(QuestStateType.Active, Active(30).QuestState);
    }
}
