/*
 * Tests for the lives system, each run against one game whose saved data lives in a private
 * temporary folder. LivesAndBankTest builds a scene by hand with the objects the lives and bank
 * popups need, loads it, and waits for LifeManager to report ready. Time passes by moving
 * Timestamp.Offset, which the game reads as the server clock. StartGame can run again on the same
 * folder, so a test can check lives earned while the game was closed. Dispose puts the clock back,
 * resets the engine and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using FluxCore.Adaptors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;

/// <summary>
/// A scene with what the lives and bank popups need, as the game's scenes have it: a context,
/// an event system, the main canvas with the HUD, the scene resource holder and the payment
/// listener. The player's data stays in one folder, so the game can be started again on it.
/// </summary>
public abstract class LivesAndBankTest : EngineTest, IDisposable
{
    private const string SceneName = "LivesAndBankScene";

    /// <summary>
    /// The Guid makes the folder unique to each test instance; the same folder is reused by every
    /// StartGame call so a restart reads what the first run saved.
    /// </summary>
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "lives-bank-" + Guid.NewGuid().ToString("N"));

    protected LivesAndBankTest()
    {
        // The base constructor has already reset the engine without a data folder, and StartGame
        // resets it again onto DataFolder.
        StartGame();
    }

    /// <summary>Starts the game on the data folder (again, after a first start) and waits for the managers.</summary>
    protected void StartGame()
    {
        // The reset clears the registered scenes, so the scene has to be registered again after
        // it.
        Engine.Reset(DataFolder);
        Engine.RegisterScene(SceneName, () =>
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(Canvas));
            GameObject hud = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainUI/Hud"), canvas.transform);
            hud.name = "Hud";
            // The HUD controller is handed to the holder here because nothing else in this
            // hand-built scene links them.
            new GameObject("SceneResourceHolder").AddComponent<SceneResourceHolder>().Hud = hud.GetComponent<HudController>();
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainUI/PaymentListener")).name = "PaymentListener";
        });
        SceneManager.LoadScene(SceneName);
        // Waits at most 100 frames. The manager is resolved again on every check, and the check
        // stops once it exists and reports ready.
        for (int i = 0; i < 100 && !(Lives != null && Lives.IsReady()); i++)
        {
            Engine.RunFrames(1);
        }
        // Fails the test if the manager never became ready within those frames.
        Assert.True(Lives.IsReady());
    }

    /// <summary>
    /// Each access resolves the manager anew, so after a restart it returns the new instance.
    /// </summary>
    protected LifeManager Lives { get { return ProjectContext.Instance.Container.Resolve<LifeManager>(); } }

    protected InventoryManager Inventory { get { return ProjectContext.Instance.Container.Resolve<InventoryManager>(); } }

    protected PopupManager Popups { get { return ProjectContext.Instance.Container.Resolve<PopupManager>(); } }

    protected int Coins
    {
        get { return Inventory.GetValue(ExchangeType.Score, (int)ScoreType.Coin); }
        // The setter applies only the difference. For example, with 250 coins, setting 1000
        // processes +750, and the assert fails if the inventory refuses it.
        set { Assert.True(Inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, value - Coins))); }
    }

    /// <summary>Moves the server clock on by the seconds, then runs a few frames.</summary>
    protected static void PassTime(double seconds)
    {
        Timestamp.Offset += TimeSpan.FromSeconds(seconds);
        // The frames let the managers see the new clock before the test reads them.
        Engine.RunFrames(3);
    }

    protected static string TextOf(string path)
    {
        GameObject go = Player.Find(path);
        Assert.True(go != null, "No active " + path);
        return go.GetComponent<Text>().text;
    }

    protected static bool IsShown(string path)
    {
        return Player.Find(path) != null;
    }

    /// <summary>Puts the server clock back for the tests that follow.</summary>
    public new void Dispose()
    {
        // This class lists IDisposable again, so the Dispose the test framework calls through the
        // interface is this one. It resets the clock first so that later tests start at real time,
        // then calls the base cleanup.
        Timestamp.Offset = TimeSpan.Zero;
        base.Dispose();
        Engine.Reset();
        Directory.Delete(DataFolder, true);
    }
}

/// <summary>Lives: spent and regained on the clock (also across a restart), the lives popup, its refill, and asking or sending lives.</summary>
public class LivesTests : LivesAndBankTest
{
    [Fact]
    public void ASpentLifeComesBackAfterItsTimeAlsoAcrossARestart()
    {
        // A fresh player starts with the maximum of 5 lives.
        Assert.Equal(5, Lives.GetLife());
        // SpendLife returns what is left: 5 − 2 = 3.
        Assert.Equal(3, Lives.SpendLife(2, 0));
        PassTime(1100);
        Assert.Equal(3, Lives.GetLife());
        PassTime(150);
        // After 1100 + 150 = 1250 seconds, one life is back but not the second.
        Assert.Equal(4, Lives.GetLife());

        // Closed for 20 more minutes: the second life is there at the next start.
        Timestamp.Offset += TimeSpan.FromSeconds(1200);
        // The clock now stands at 2450 seconds, enough for the second life, which the game grants
        // on start from its saved data.
        StartGame();
        Assert.Equal(5, Lives.GetLife());
        // At full lives there is no countdown left.
        Assert.Equal(0, Lives.GetNextUpdateRemainingTime());
    }

    [Fact]
    public void LivesGainedWhileClosedStopAtTheMaximum()
    {
        Lives.SpendLife(1, 0);
        Timestamp.Offset += TimeSpan.FromHours(3);
        // Three hours is far more than one life needs, yet the count stops at 5.
        StartGame();
        Assert.Equal(5, Lives.GetLife());
    }

    [Fact]
    public void TheLifeReminderIsSetForTheNextLifeOrForFullLives()
    {
        var scheduled = new List<string>();
        Application.LogCallback log = (message, stack, type) => { if (message.StartsWith("Notification Life scheduled")) scheduled.Add(message); };
        Application.logMessageReceived += log;
        try {
            DateTime start = Timestamp.GetServerDateTime();
            // One life missing: "one life added" a minute after it is back.
            Lives.SpendLife(1, 0);
            Engine.RunFrames(2);
            // The reminder is due one life period plus a minute after the spend: 1200 + 60
            // seconds.
            AssertReminder(scheduled, "You got a new life!", start.AddSeconds(1200 + 60));
            // Three missing: "lives are full" a minute after the third is back.
            Lives.SpendLife(2, 0);
            Engine.RunFrames(2);
            // With three missing, full lives come after 3 × 1200 seconds, plus the same minute.
            AssertReminder(scheduled, "Your lives are full!", start.AddSeconds(3 * 1200 + 60));
        } finally {
            Application.logMessageReceived -= log;
        }
    }

    private static void AssertReminder(List<string> scheduled, string text, DateTime expected)
    {
        string last = scheduled[scheduled.Count - 1];
        Assert.Contains(text, last);
        // Reads the 20 characters after the log prefix as the time and converts it to UTC so it
        // can be compared with the server time.
        DateTime at = DateTime.Parse(last.Substring("Notification Life scheduled at ".Length, 20), null, System.Globalization.DateTimeStyles.AdjustToUniversal);
        // Five seconds of slack covers the frames run between the spend and the log.
        Assert.True(Math.Abs((at - expected).TotalSeconds) < 5, "scheduled at " + at.ToString("u") + ", expected " + expected.ToString("u"));
    }

    [Fact]
    public void TheLivesPopupShowsTheCountAndTheCountdown()
    {
        Popups.Show<LivesPopup>();
        Engine.RunFrames(2);
        Assert.Equal("Lives Full", TextOf("LivesPopup/Title"));
        Assert.True(IsShown("LivesPopup/LivesFull"));
        Assert.False(IsShown("LivesPopup/NextIn"));
        Player.Click("LivesPopup/CloseButton");
        Engine.RunFrames(2);

        Lives.SpendLife(1, 0);
        Popups.Show<LivesPopup>();
        Engine.RunFrames(2);
        Assert.Equal("Refill Lives", TextOf("LivesPopup/Title"));
        Assert.Equal("4", TextOf("LivesPopup/Heart/Life"));
        Assert.Equal("Next life in", TextOf("LivesPopup/NextIn"));
        // Either value passes, because a second may tick over between opening the popup and
        // reading it.
        Assert.Contains(TextOf("LivesPopup/NextIn/Time"), new[] { "20:00", "19:59" });
        // With four lives there is no refill to offer.
        Assert.False(IsShown("LivesPopup/RefillButton"));
        Engine.RunSeconds(61);
        // Sixty-one seconds later the timer reads one minute and one second less, with the same
        // one-second slack.
        Assert.Contains(TextOf("LivesPopup/NextIn/Time"), new[] { "18:59", "18:58" });
    }

    [Fact]
    public void ARefillWithGemsFillsTheLivesWhenAffordable()
    {
        Lives.SpendLife(5, 0);
        Coins = 1000;
        Popups.Show<LivesPopup>();
        Engine.RunFrames(2);
        Assert.Equal("0", TextOf("LivesPopup/Heart/Life"));
        // Filling 5 lives costs 900, so 1000 coins leave 100.
        Assert.Equal("900", TextOf("LivesPopup/RefillButton/Cost"));

        Player.Click("LivesPopup/RefillButton");
        Engine.RunFrames(2);
        Assert.Equal(100, Coins);
        Assert.Equal(5, Lives.GetLife());
        Assert.False(Popups.IsOpen<LivesPopup>());
    }

    [Fact]
    public void ARefillIsRefusedWhenTheGemsAreShortAndTheBankOpens()
    {
        Lives.SpendLife(5, 0);
        Coins = 899;
        Popups.Show<LivesPopup>();
        Engine.RunFrames(2);

        Player.Click("LivesPopup/RefillButton");
        Engine.RunFrames(2);
        // With 899 coins, one short of the cost, nothing is charged, and the bank popup opens over
        // the lives popup.
        Assert.Equal(899, Coins);
        Assert.Equal(0, Lives.GetLife());
        Assert.True(Popups.IsOpen<LivesPopup>());
        Assert.True(Popups.IsOpen<BankPopup>());
    }

    [Fact]
    public void ARefillChargesOnceAfterTheLivesWereUpdatedAtZero()
    {
        Lives.SpendLife(5, 0);
        Coins = 2000;
        Popups.Show<LivesPopup>();
        Engine.RunFrames(2);
        // A life update that leaves the lives at zero refreshes the open popup.
        Lives.GainLife(0, 0);
        Engine.RunFrames(1);

        Player.Click("LivesPopup/RefillButton");
        Engine.RunFrames(2);
        // 2000 − 900 = 1100 shows a single charge.
        Assert.Equal(1100, Coins);
        Assert.Equal(5, Lives.GetLife());
        Assert.False(Popups.IsOpen<BankPopup>());
    }

    [Fact]
    public void AskingOrSendingLivesShowsTheConnectViewSinceSignInRefuses()
    {
        Lives.SpendLife(1, 0);
        Popups.Show<LivesPopup>();
        Engine.RunFrames(2);
        Player.Click("LivesPopup/AskForLifeButton");
        Engine.RunFrames(2);
        Assert.False(Popups.IsOpen<LivesPopup>());
        Assert.Equal("Ask for Lives", TextOf("LifeRequestPopup/Title"));
        Assert.True(IsShown("LifeRequestPopup/NotConnected/ConnectButton/Connect"));
        Assert.False(IsShown("LifeRequestPopup/FriendList"));
        Assert.False(IsShown("LifeRequestPopup/AskButton"));

        // The sign-in refuses: the player stays signed out and the connect view stays.
        Player.Click("LifeRequestPopup/NotConnected/ConnectButton/Connect");
        // The connect view stays after the refused sign-in, checked here without running any
        // frames.
        Assert.True(IsShown("LifeRequestPopup/NotConnected/ConnectButton/Connect"));
        Player.Click("LifeRequestPopup/CloseButton");
        Engine.RunFrames(2);
        Assert.False(Popups.IsOpen<LifeRequestPopup>());

        Popups.Show<LivesPopup>();
        Engine.RunFrames(2);
        Player.Click("LivesPopup/SendLifeButton");
        Engine.RunFrames(2);
        Assert.Equal("Send Lives", TextOf("LifeRequestPopup/Title"));
        Assert.True(IsShown("LifeRequestPopup/NotConnected/ConnectButton/Connect"));
        Assert.False(IsShown("LifeRequestPopup/SendButton"));
        Player.Click("LifeRequestPopup/CloseButton");
        Engine.RunFrames(2);
    }
}
