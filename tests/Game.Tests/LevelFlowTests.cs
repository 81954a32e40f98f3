/*
 * Plays a level from the café through the real scenes: the play button opens LevelEnterPopup, its
 * play button loads Match3Scene, and a goals panel locks the board until it closes. Tests act by
 * clicking hierarchy paths and move time forward with Engine.RunFrames and RunSeconds, so the
 * waits are what let animations and scene loads finish. Results are read from InventoryManager,
 * LifeManager and the score manager. Lives start at 5, one is taken when a level starts, and a win
 * gives it back.
 */
using System.Linq;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Match3;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A level played from the café: the level enter popup, the match-3 scene, and the popups that end
/// the level, through the real scene builders.
/// </summary>
public class LevelFlowTests : MainSceneTest
{
    /// <summary>
    /// Resolved on every access, so each read goes to the container of the scene that is currently
    /// loaded.
    /// </summary>
    private static InventoryManager Inventory
    {
        get { return Resolve<InventoryManager>(); }
    }

    /// <summary>
    /// Scores are inventory values under ExchangeType.Score, with the ScoreType cast to the integer
    /// id.
    /// </summary>
    private static int Score(ScoreType type)
    {
        return Inventory.GetValue(ExchangeType.Score, (int)type);
    }

    /// <summary>From the café's play button into the level, past its goals panel.</summary>
    private static void PlayLevel()
    {
        StartCafe();
        Player.Click("Hud/Menu/PlayButton");
        Engine.RunFrames(2);
        Player.Click("LevelEnterPopup/Panel/PlayButton");
        // Five seconds covers the scene load and the goals panel, which the test below shows are
        // gone after 1.5 + 2.5 seconds.
        Engine.RunSeconds(5f);
    }

    [Fact]
    public void PlayOpensTheLevelThenItsGoalsThenUnlocksTheBoard()
    {
        StartCafe();
        Player.Click("Hud/Menu/PlayButton");
        Engine.RunFrames(2);
        // A fresh save offers level 2 as its next level.
        Assert.Equal("Level 2", TextOf("LevelEnterPopup/Panel/Title"));
        Assert.NotNull(Player.Find("LevelEnterPopup/Panel/Targets/LevelTargetItem(Clone)"));

        Player.Click("LevelEnterPopup/Panel/PlayButton");
        Engine.RunSeconds(1.5f);
        Assert.Equal("Match3Scene", SceneManager.GetActiveScene().name);
        Assert.NotNull(Player.Find("Canvas/GoalsStartPanel/Goals/LevelGoalItem(Clone)"));
        // User actions are locked while the goals panel is showing, and are unlocked once it has
        // closed.
        Assert.True(StateManager.Instance.IsUserActionsLocked());

        Engine.RunSeconds(2.5f);
        Assert.Null(Player.Find("Canvas/GoalsStartPanel"));
        Assert.False(StateManager.Instance.IsUserActionsLocked());
        Assert.Equal(2, LevelManager.Instance.currentLevelNo);
        Assert.Equal("20", TextOf("Canvas/LeftPanel/Moves"));
    }

    [Fact]
    public void ABoosterSelectedInTheLevelEnterPopupIsPlacedOnTheBoardAtStart()
    {
        StartCafe();
        // The rainbow booster is both unlocked and given one in the inventory before the popup
        // opens, so the popup can offer it for selection.
        Resolve<UnlockManager>().Unlock(UnlockType.Booster, (int)BoosterType.Rainbow);
        Inventory.Process(new ExchangeData(ExchangeType.Booster, (int)BoosterType.Rainbow, 1));
        Player.Click("Hud/Menu/PlayButton");
        Engine.RunFrames(2);

        Player.Click("LevelEnterPopup/Panel/Boosters/RainbowBooster/Enabled");
        Player.Click("LevelEnterPopup/Panel/PlayButton");
        // While the booster plays, the board stays locked.
        for (int i = 0; i < 600 && (BoardManager.Instance == null || !BoardManager.Instance.Any(square => square.HasDrop() && square.container.drop.type == DropType.Rainbow)); i++)
        {
            Engine.RunFrames(1);
        }
        Assert.True(StateManager.Instance.IsUserActionsLocked());
        Engine.RunSeconds(6f);

        Assert.Single(BoardManager.Instance, square => square.HasDrop() && square.container.drop.type == DropType.Rainbow);
        // Placing the booster uses it up: the one given above leaves 0.
        Assert.Equal(0, Inventory.GetValue(ExchangeType.Booster, (int)BoosterType.Rainbow));
        Assert.False(StateManager.Instance.IsUserActionsLocked());
    }

    [Fact]
    public void AWonLevelShowsItsRewardsAndTheCafeGetsThemOnce()
    {
        PlayLevel();
        int coins = Score(ScoreType.Coin);
        int stars = Score(ScoreType.Star);
        // The level took a life when it started; the win gives it back.
        Assert.Equal(4, Resolve<LifeManager>().GetLife());

        StateManager.Instance.DebugEnd();
        // Polls once a second, for up to 60 seconds, until the coin reward label exists.
        for (int i = 0; i < 60 && Player.Find("LevelSuccessPopup/Rewards/Coin/Amount") == null; i++)
        {
            Engine.RunSeconds(1f);
        }
        // The reward is read from the label and reused below, so the later coin checks follow
        // whatever amount the popup showed.
        int reward = int.Parse(TextOf("LevelSuccessPopup/Rewards/Coin/Amount"));
        Assert.True(reward >= 50);
        Assert.Null(Player.Find("Canvas/LeftPanel"));

        // Two taps on the popup are needed to get back to the café.
        Player.Tap("LevelSuccessPopup");
        Player.Tap("LevelSuccessPopup");
        Engine.RunSeconds(5f);

        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        // The won level moves the next level from 2 to 3.
        Assert.Equal(3, SingletonComponent<MockScoreManager>.Instance.GetLevel());
        Assert.Equal(coins + reward, Score(ScoreType.Coin));
        Assert.Equal(stars + 1, Score(ScoreType.Star));
        Assert.Equal((coins + reward).ToString(), TextOf("Hud/Top/CoinButton/Count"));
        Assert.Equal(5, Resolve<LifeManager>().GetLife());
    }

    [Fact]
    public void OutOfMovesSellsMovesForCoinsOrOpensTheBankAndGivingUpCostsALife()
    {
        PlayLevel();
        StateManager.Instance.DebugFail();
        Engine.RunSeconds(2f);
        // The first play-on offer costs 900 coins. The balance is too low for it, so the click
        // opens the bank instead of buying.
        Assert.Equal("900", TextOf("LevelOutOfMovesPopup/Panel/PlayOnButton/Price"));

        Player.Click("LevelOutOfMovesPopup/Panel/PlayOnButton");
        Engine.RunFrames(2);
        Assert.NotNull(Player.Find("BankPopup"));
        Resolve<PopupManager>().Hide<BankPopup>();

        Inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 1000));
        Player.Click("LevelOutOfMovesPopup/Panel/PlayOnButton");
        Engine.RunSeconds(1f);
        Assert.Null(Player.Find("LevelOutOfMovesPopup"));
        // A balance of 0 plus the 1000 given, minus the 900 price, leaves 100; this also shows the
        // balance was 0 before.
        Assert.Equal(100, Score(ScoreType.Coin));
        Assert.Equal(25, LimitManager.Instance.GetRemainingMoves());
        Assert.False(StateManager.Instance.IsUserActionsLocked());

        StateManager.Instance.DebugFail();
        Engine.RunSeconds(2f);
        // The second offer in the same level costs 1900, up from 900.
        Assert.Equal("1900", TextOf("LevelOutOfMovesPopup/Panel/PlayOnButton/Price"));
        Player.Click("LevelOutOfMovesPopup/Panel/CloseButton");
        Engine.RunSeconds(1f);
        // Closing the popup takes no further life: the 4 left reflects only the life taken at the
        // start.
        Assert.Equal(4, Resolve<LifeManager>().GetLife());
        Assert.NotNull(Player.Find("LevelEnterPopup/Panel/RetryButton"));

        Player.Click("LevelEnterPopup/Panel/CloseButton");
        Engine.RunSeconds(3f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        // Giving up does not advance the level, which stays at 2.
        Assert.Equal(2, SingletonComponent<MockScoreManager>.Instance.GetLevel());
    }

    [Fact]
    public void TheQuitPopupShowsTheGoalsAndQuittingCostsNoMoreThanTheStart()
    {
        PlayLevel();
        Player.Click("Canvas/SettingsPanel/QuitButton");
        Engine.RunFrames(2);
        Assert.NotNull(Player.Find("LevelQuitPopup/Panel/Targets/LevelQuitPopupTargetItem(Clone)/NotDone"));
        Player.Click("LevelQuitPopup/Panel/ContinueButton");
        Engine.RunFrames(2);
        Assert.Null(Player.Find("LevelQuitPopup"));
        Assert.Equal(4, Resolve<LifeManager>().GetLife());

        Player.Click("Canvas/SettingsPanel/QuitButton");
        Engine.RunFrames(2);
        Player.Click("LevelQuitPopup/Panel/QuitButton");
        Engine.RunFrames(2);
        Assert.Equal(4, Resolve<LifeManager>().GetLife());
        Assert.NotNull(Player.Find("LevelEnterPopup/Panel/RetryButton"));
        Assert.Null(Player.Find("LevelEnterPopup/Panel/PlayButton"));
    }

    [Fact]
    public void TheLastLifeIsTakenAtTheStartSoALossEndsInTheCafeWhosePlayButtonOffersLives()
    {
        StartCafe();
        // Spending 4 of the 5 lives leaves 1, and starting the level then takes that one, which is
        // why 0 is expected below.
        Resolve<LifeManager>().SpendLife(4, 0);
        Player.Click("Hud/Menu/PlayButton");
        Engine.RunFrames(2);
        Player.Click("LevelEnterPopup/Panel/PlayButton");
        Engine.RunSeconds(5f);
        Assert.Equal(0, Resolve<LifeManager>().GetLife());

        StateManager.Instance.DebugFail();
        Engine.RunSeconds(2f);
        Player.Click("LevelOutOfMovesPopup/Panel/CloseButton");
        Engine.RunSeconds(5f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

        Player.Click("Hud/Menu/PlayButton");
        Engine.RunSeconds(1f);
        // With no lives left, the café's play button opens the lives popup in place of the level
        // enter popup.
        Assert.NotNull(Player.Find("LivesPopup"));
        Assert.Null(Player.Find("LevelEnterPopup"));
    }
}
