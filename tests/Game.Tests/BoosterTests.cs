/*
 * Exercises boosters, level tutorials, the debug panel and the level editor's tool limits through
 * the headless engine. The tests check booster stock, coins, board contents and which popups are
 * open. Setup goes through managers resolved from the project container: Own adds coins and then
 * unlocks and adds each booster, and StartCafeAtLevel raises the committed level before starting
 * the main scene. Match3 levels are either built and played with the Match3ObstacleTests helpers
 * or started through StateManager once the Match3 scene has loaded. After every click or tap the
 * engine runs frames or seconds before any state is read.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using Match3;
using Match3Editor;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;
using Zenject;

/// <summary>
/// Boosters bought, claimed and used, the level tutorial, the debug panel and the level editor's
/// tool limits.
/// </summary>
public class BoosterTests : EngineTest
{
    /// <summary>
    /// Three rows of four squares separated by slashes, in which each of the digits 1 to 4 appears
    /// three times.
    /// </summary>
    private const string Board = "1234/2341/3412";

    private static T Resolve<T>()
    {
        return ProjectContext.Instance.Container.Resolve<T>();
    }

    /// <summary>
    /// Reads the count stored in the inventory, so it shows what the game holds rather than what
    /// the booster panel displays.
    /// </summary>
    private static int Stock(BoosterType type)
    {
        return Resolve<InventoryManager>().GetValue(ExchangeType.Booster, type);
    }

    private static int Coins
    {
        // Coins are the Coin entry of the Score exchange type, read through the same inventory as
        // boosters.
        get { return Resolve<InventoryManager>().GetValue(ExchangeType.Score, (int)ScoreType.Coin); }
    }

    /// <summary>Starts the café with the player at the level.</summary>
    private static void StartCafeAtLevel(int playerLevel)
    {
        MockScoreManager score = SingletonComponent<MockScoreManager>.Instance;
        Engine.RunFrames(5);
        // Calls IncreaseAndCommitLevel playerLevel − 1 times because the loop counts from level 1;
        // for example, 8 gives seven calls.
        for (int level = 1; level < playerLevel; level++) score.IncreaseAndCommitLevel();
        Scenes.RegisterAll();
        Scenes.Start("MainScene");
        Engine.RunSeconds(2f);
    }

    /// <summary>The player owns these boosters, unlocked, and the coins.</summary>
    private static void Own(int coins, params (BoosterType type, int amount)[] boosters)
    {
        Resolve<InventoryManager>().Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, coins));
        foreach (var booster in boosters)
        {
            // A booster is unlocked even when its amount is 0, which tests use to offer a booster
            // the player has unlocked but does not hold.
            Resolve<UnlockManager>().Unlock(UnlockType.Booster, (int)booster.type);
            Resolve<InventoryManager>().Process(new ExchangeData(ExchangeType.Booster, (int)booster.type, booster.amount));
        }
    }

    [Fact]
    public void ABoosterBoughtForCoinsIsAddedAndTooFewCoinsOpenTheBank()
    {
        Own(2000, (BoosterType.Hammer, 0), (BoosterType.RainbowHammer, 0));
        Match3ObstacleTests.Play(Match3ObstacleTests.Board(Board, TargetType.Color1, 10));

        Player.Click("BoosterPanel/Hammer/Enabled");
        Player.Click("BoosterShopPopup/Panel/BuyButton");
        Engine.RunSeconds(2f);
        // Buying adds 3 hammers and leaves 100 of the 2000 coins, so the pack took 1900.
        Assert.Equal(3, Stock(BoosterType.Hammer));
        Assert.Equal(100, Coins);
        Assert.Equal("3", Player.Find("BoosterPanel/Hammer/Count/Text").GetComponent<Text>().text);
        Assert.False(StateManager.Instance.IsUserActionsLocked());

        Player.Click("BoosterPanel/RainbowHammer/Enabled");
        Player.Click("BoosterShopPopup/Panel/BuyButton");
        Engine.RunFrames(2);
        // With only 100 coins left, the rainbow hammer cannot be bought: the bank opens instead,
        // and neither its stock nor the coins change.
        Assert.True(Resolve<PopupManager>().IsOpen<BankPopup>());
        Assert.Equal(0, Stock(BoosterType.RainbowHammer));
        Assert.Equal(100, Coins);
    }

    [Fact]
    public void TheHammerActsOnTheTappedSquareAndIsUsedUp()
    {
        Own(0, (BoosterType.Hammer, 1));
        // The '.' square at (1,1) is given a Stone2 obstacle, and one hammer tap must leave Stone1
        // there.
        Match3ObstacleTests.Play(Match3ObstacleTests.Board("1234/2.41/3412", TargetType.Stone, 1, (1, 1, ObstacleType.Stone2)));

        Player.Click("BoosterPanel/Hammer/Enabled");
        // Clicking the panel only selects the hammer; nothing is used up until a square is tapped.
        Assert.True(BoosterManager.Instance.IsHammerSelected());
        Player.Tap("Container (1,1)");
        Engine.RunSeconds(1f);

        Assert.Equal(ObstacleType.Stone1, Match3ObstacleTests.Square(1, 1).container.obstacles[0].type);
        // After its one use the stock is 0 and the hammer is no longer selected.
        Assert.Equal(0, Stock(BoosterType.Hammer));
        Assert.False(BoosterManager.Instance.IsHammerSelected());
        Assert.Equal(10, LimitManager.Instance.GetRemainingMoves());
    }

    [Fact]
    public void TheRainbowHammerClearsTheTappedColourAndIsUsedUp()
    {
        Own(0, (BoosterType.RainbowHammer, 1));
        Match3ObstacleTests.Play(Match3ObstacleTests.Board(Board, TargetType.Color1, 10));

        Player.Click("BoosterPanel/RainbowHammer/Enabled");
        Player.Tap("Container (2,0)");
        Engine.RunSeconds(2f);

        // 3 is how often each digit appears on Board, and it is the first target's count after a
        // single rainbow-hammer tap.
        Assert.Equal(3, TargetManager.Instance.currentTargets[0].current);
        Assert.Equal(0, Stock(BoosterType.RainbowHammer));
        Assert.False(BoosterManager.Instance.IsRainbowHammerSelected());
        Assert.Equal(10, LimitManager.Instance.GetRemainingMoves());
    }

    [Fact]
    public void TheHammerTutorialShowsAtItsUnlockLevelAndCompletesWhenFollowed()
    {
        Own(0, (BoosterType.Hammer, 1));
        Scenes.RegisterAll();
        Scenes.Start("Match3Scene");
        Engine.RunSeconds(2f);
        // Level 7 is where the hammer tutorial runs; the empty set starts the level with no
        // boosters picked in advance.
        StateManager.Instance.StartLevel(7, new HashSet<BoosterType>());
        Engine.RunSeconds(8f);
        Assert.NotNull(Player.Find("BoosterPanel/Hammer/TutorialArrow"));
        // No hint highlight shows while the tutorial runs, and the last assert checks that one
        // appears six seconds after the tutorial ends.
        Assert.Null(Player.Find("Board/Animations/SquareHighlightAnimation"));

        Player.Click("BoosterPanel/Hammer/Enabled");
        Player.Tap("Container (2,2)");
        Engine.RunSeconds(1f);

        Assert.True(Resolve<TutorialManager>().IsTutorialComplete(TutorialDataType.HammerTutorial));
        Assert.False(Match3TutorialManager.Instance.HasTutorial());
        Assert.Equal(0, Stock(BoosterType.Hammer));
        Engine.RunSeconds(6f);
        Assert.NotNull(Player.Find("Board/Animations/SquareHighlightAnimation"));
    }

    [Fact]
    public void TheClaimPopupGrantsItsBoostersOnce()
    {
        // At player level 8 the claim popup grants 3 hammers.
        StartCafeAtLevel(8);
        MainSceneLoader loader = Object.FindObjectOfType<MainSceneLoader>();

        loader.CheckBoosterUnlocks();
        Engine.RunFrames(2);
        Player.Click("BoosterClaimPopup/Panel/ClaimButton");
        Engine.RunSeconds(1f);
        Assert.Equal(3, Stock(BoosterType.Hammer));

        // A second check opens no popup, and the stock stays at 3.
        loader.CheckBoosterUnlocks();
        Engine.RunFrames(2);
        Assert.Null(Player.Find("BoosterClaimPopup"));
        Assert.Equal(3, Stock(BoosterType.Hammer));
    }

    [Fact]
    public void TheLevelEnterPopupExplainsTheBoosterThatUnlocksAtItsLevel()
    {
        // Level 13 is the rainbow's unlock level, so the level-enter bubble explains the rainbow.
        StartCafeAtLevel(13);

        Player.Click("Hud/Menu/PlayButton");
        Engine.RunSeconds(1f);

        Assert.Equal("Pick the rainbow to start the level with one on the board!", Player.Find("LevelEnterPopup/TutorialBubble/Bubble/Text").GetComponent<Text>().text);
        // The other unlock levels read their texts the same way, in either language.
        foreach (string language in new[] { "en", "de" })
        {
            LocalizationManager.Instance.ActiveLanguage = language;
            // Each lookup must return something other than its own key in both languages, and the
            // active language is left as "de" when the loop ends.
            Assert.All(new[] { "rainbow", "bombfirework", "doubleplanes" }, booster =>
                Assert.NotEqual("puzzle.tutorial.booster.use." + booster, LocalizationManager.Instance.GetLocalizedString("puzzle.tutorial.booster.use." + booster)));
        }
    }

    [Fact]
    public void UsingARecommendedBoosterThatIsOwnedPreselectsItOnTheOneLevelEntry()
    {
        Own(0, (BoosterType.Rainbow, 1));
        Match3ObstacleTests.Play(Match3ObstacleTests.Board(Board, TargetType.Color1, 10));
        // The popup is opened directly with Rainbow, which the player holds once, so its Use
        // button has a booster it can preselect.
        Resolve<PopupManager>().Show<BoosterRecommendationPopup>().Init(BoosterType.Rainbow);
        Engine.RunFrames(2);

        Player.Click("BoosterRecommendationPopup/Panel/UseButton");
        Engine.RunFrames(2);

        // Exactly one LevelEnterPopup may exist, and its rainbow booster must be marked Selected.
        Assert.Single(Object.FindObjectsOfType<LevelEnterPopup>());
        Assert.NotNull(Player.Find("LevelEnterPopup/Panel/Boosters/RainbowBooster/Selected"));
    }

    [Fact]
    public void GivingUpALostLevelRecommendsAnUnlockedBooster()
    {
        // BombAndFirework is unlocked with no stock and Rainbow is never unlocked, so only
        // BombAndFirework may be recommended.
        Own(0, (BoosterType.BombAndFirework, 0));
        Match3ObstacleTests.Play(Match3ObstacleTests.Board(Board, TargetType.Color1, 10));
        // DebugFail ends the level as lost, which brings up the out-of-moves popup that is closed
        // below.
        StateManager.Instance.DebugFail();
        Engine.RunSeconds(2f);

        Player.Click("LevelOutOfMovesPopup/Panel/CloseButton");
        Engine.RunSeconds(1f);

        Assert.NotNull(Player.Find("BoosterRecommendationPopup/Panel/BombFirework"));
        Assert.Null(Player.Find("BoosterRecommendationPopup/Panel/Rainbow"));
    }

    [Fact]
    public void ALevelTutorialAllowsOnlyItsMoveAndNoHintPointsElsewhere()
    {
        Scenes.RegisterAll();
        Scenes.Start("Match3Scene");
        Engine.RunSeconds(2f);
        // Level 5 runs a tutorial and starts with 20 moves.
        StateManager.Instance.StartLevel(5, new HashSet<BoosterType>());
        Engine.RunSeconds(8f);
        Assert.True(Player.Find("Canvas/TutorialPanel") != null);
        Assert.Null(Player.Find("Board/Animations/SquareHighlightAnimation"));

        // This first swipe is not the tutorial's move, so it is refused and costs nothing.
        Match3ObstacleTests.Swipe(2, 3, 1, 0);
        Engine.RunSeconds(1f);
        Assert.Equal(20, LimitManager.Instance.GetRemainingMoves());

        // The tutorial's move spends one move, from 20 to 19, and closes the tutorial panel.
        Match3ObstacleTests.Swipe(4, 2, 0, -1);
        Engine.RunSeconds(1f);
        Assert.Equal(19, LimitManager.Instance.GetRemainingMoves());
        Assert.Null(Player.Find("Canvas/TutorialPanel"));
    }

    [Fact]
    public void TheDebugPanelGoesToTheNextAndPreviousLevel()
    {
        Scenes.RegisterAll();
        Scenes.Start("Match3Scene");
        Engine.RunSeconds(2f);
        StateManager.Instance.StartLevel(5, new HashSet<BoosterType>());
        Engine.RunSeconds(1f);

        Player.Click("Debug/DebugButton");
        // NextLevel loads level 6 at once: the level number, the panel label and the chain at
        // (1,0) all belong to level 6.
        Player.Click("DebugUI/NextLevel");
        Assert.Equal(6, SingletonComponent<LevelManager>.Instance.currentLevelNo);
        Assert.Equal("6", Player.Find("DebugUI/LevelName").GetComponent<Text>().text);
        Assert.Equal(ObstacleType.Chain1, Match3ObstacleTests.Square(1, 0).container.obstacles[0].type);

        // Two steps back from 6 give level 4, which is recognised by its board height of 9.
        Player.Click("DebugUI/PreviousLevel");
        Player.Click("DebugUI/PreviousLevel");
        Assert.Equal(4, SingletonComponent<LevelManager>.Instance.currentLevelNo);
        Assert.Equal(9, SingletonComponent<LevelManager>.Instance.currentLevel.height);
    }

    [Fact]
    public void TheDebugPanelSelectsALevelFromTheMapAndAddsRandomPowerUps()
    {
        Scenes.RegisterAll();
        Scenes.Start("Match3Scene");
        Engine.RunSeconds(2f);
        StateManager.Instance.StartLevel(5, new HashSet<BoosterType>());
        Engine.RunSeconds(1f);

        Player.Click("Debug/DebugButton");
        Player.Click("DebugUI/LevelSelection");
        Engine.RunFrames(2);
        // The selection popup lists 12 levels, and the clicked item loads level 1 and closes the
        // popup.
        Assert.Equal(12, Object.FindObjectsOfType<LevelSelectionItem>().Length);
        Player.Click("LevelSelectionPopup/Panel/Scroll/Items/LevelSelectionItem(Clone)/Normal");
        Engine.RunSeconds(1f);
        Assert.Equal(1, SingletonComponent<LevelManager>.Instance.currentLevelNo);
        Assert.Null(Player.Find("LevelSelectionPopup"));

        // RandomPowerUps must leave exactly three squares holding a power-up drop.
        Player.Click("DebugUI/RandomPowerUps");
        Engine.RunSeconds(1f);
        Assert.Equal(3, BoardManager.Instance.Count(square => square.HasDrop() && PowerUpManager.Instance.IsPowerUp(square.container.drop)));
    }

    [Fact]
    public void EachDebugActionModeActsOnTheTappedSquare()
    {
        // Five rows of six squares give 30 positions, enough for one square for each mode tested.
        Match3ObstacleTests.Play(Match3ObstacleTests.Board("135241/352413/524135/241352/413524", TargetType.Color1, 50));
        // Every DebugActionMode except Swap is tested in enum order, and the expected array below
        // follows that order.
        DebugActionMode[] modes = ((DebugActionMode[])System.Enum.GetValues(typeof(DebugActionMode))).Where(mode => mode != DebugActionMode.Swap).ToArray();
        // What each mode leaves on its square: a drop or obstacle type, or "" for a new piece; a wall mode walls it off.
        string[] expected = { "", "", "Plane", "FireworkHorizontal", "FireworkVertical", "Bomb", "Rainbow", "", "Box1", "IceCube1", "Chain1", "Coconut1", "Stone1", "Barrel1", "BreadsterDouble1", "BreadsterSingle", "Honey1", "Almond", "Candle1", "IceCream1", "", "", "", "", "Jam1" };
        // The wall modes sit at indices 20 to 23, so wallSides[i - 20] gives the side each one
        // walls: Left, Right, Down, Up.
        SquarePosition[] wallSides = { SquarePosition.Left, SquarePosition.Right, SquarePosition.Down, SquarePosition.Up };
        // This board has no move, so without hints it is not shuffled under the taps.
        HintManager.Instance.DisableHints();
        Player.Click("Debug/DebugButton");

        for (int i = 0; i < modes.Length; i++)
        {
            // Mode i is tapped on square (i % 6, i / 6), for example i = 13 on (1, 2), so no
            // square is used twice.
            SquareModel square = Match3ObstacleTests.Square(i % 6, i / 6);
            // The old container is kept so that a mode which places a new piece can be detected by
            // its container being replaced.
            ContainerModel before = square.container;
            Player.Click("DebugUI/ActionMode");
            // Each mode is picked through the action selection popup, by the button named after
            // the mode.
            Player.Click("ActionSelectionPopup/Panel/" + modes[i] + "Button");
            Player.Tap("Square " + square.pos);
            Engine.RunSeconds(2f);

            // The drop type and obstacle types are joined into one string, so Contains can find,
            // for example, "Box1" among them; a null drop only leaves a leading space.
            string contents = square.container.drop?.type + " " + string.Join(" ", square.container.obstacles.Select(o => o.type));
            // Each assert carries the mode's name, so a failure shows which mode broke.
            if (modes[i].ToString().StartsWith("Wall")) Assert.True(WallManager.Instance.IsWallBlockingBetween(square.pos, square.pos + wallSides[i - 20]), modes[i].ToString());
            else if (expected[i] == "") Assert.False(before == square.container, modes[i].ToString());
            else Assert.Contains(expected[i], contents);
        }
    }

    [Fact]
    public void AToolsDropAndObstacleLimitsReadBackAsSet()
    {
        // The prefab gives AllTools two tool buttons under the child named by ToolParent: Red for
        // the Color1 drop and Box for the Box1 obstacle.
        AddResource("Tools.prefab", "{\"name\":\"Tools\",\"components\":[{\"type\":\"Match3Editor.AllTools\",\"ToolParent\":\"#Buttons\"}],\"children\":[\n" +
            " {\"name\":\"Buttons\",\"children\":[\n" +
            "  {\"name\":\"Red\",\"components\":[{\"type\":\"Image\"},{\"type\":\"Match3Editor.ToolButton\",\"ToolData\":{\"DropType\":\"Color1\"}}]},\n" +
            "  {\"name\":\"Box\",\"components\":[{\"type\":\"Image\"},{\"type\":\"Match3Editor.ToolButton\",\"ToolData\":{\"ObstacleType\":\"Box1\"}}]}]}]}");
        AllTools tools = Object.Instantiate(Resources.Load<GameObject>("Tools")).GetComponent<AllTools>();
        Engine.RunFrames(1);

        var limits = new LimitData();
        limits.dropLimits.Add(new DropLimit { dropType = DropType.Color1, limit = 5 });
        limits.obstacleLimits.Add(new ObstacleLimit { obstacleType = ObstacleType.Box1, limit = 3 });
        tools.SetLimitData(limits);
        LimitData read = tools.GetLimitData();

        // Assert.Single returns the sole element, so each list must hold exactly one limit: 5 for
        // Color1 drops and 3 for Box1 obstacles.
        Assert.Equal(5, Assert.Single(read.dropLimits).limit);
        Assert.Equal(3, Assert.Single(read.obstacleLimits).limit);
        // Setting an empty LimitData clears the drop limit set earlier.
        tools.SetLimitData(new LimitData());
        Assert.Empty(tools.GetLimitData().dropLimits);
    }
}
