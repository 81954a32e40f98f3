/*
 * Drives the match-3 scene through level data and simulated touches, then reads the board back
 * through the game's singletons. StartBoard must run first in each test. It hands a digit grid to
 * LevelManager and loads the scene. After that, Swipe and Player taps act on the on-screen
 * containers, Engine.RunSeconds lets the animations play out, and Row and Square turn the board
 * back into digits for the asserts. Row uses the same digit-to-colour mapping as StartBoard, so a
 * board string can be compared with what the scene shows.
 */
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

/// <summary>
/// The match-3 board as the player meets it: the scene plays a level handed over as editor data,
/// the player swipes and taps its squares.
/// </summary>
public class Match3Tests : EngineTest
{
    /// <summary>
    /// Starts the match-3 scene on a board given row by row from the top, a digit a colour, with
    /// one goal.
    /// </summary>
    private static void StartBoard(string rows, int moves, TargetType goalType, int goal)
    {
        // Width comes from the first row only, so every row must have as many digits as the first;
        // height is the number of '/'-separated rows.
        string[] lines = rows.Split('/');
        var level = new LevelData { width = lines[0].Length, height = lines.Length, moveLimit = moves, dropSet = DropSet.RandomSet() };
        level.targets.Add(new TargetData { type = goalType, goal = goal });
        for (int row = 0; row < level.height; row++)
        {
            // Squares are added bottom row first, since row 0 takes the last string row; in Board,
            // row 0 is "52341" and row 4 is "12345".
            foreach (char colour in lines[level.height - 1 - row])
            {
                // A digit d becomes DropType.Color1 plus d minus '1', so '1' is Color1 and '3' is
                // Color1 + 2; Row reverses this.
                level.squares.Add(new SquareData { drop = new DropData((DropType)(DropType.Color1 + colour - '1')) });
            }
        }
        // The level is handed over as editor data before the scene loads, so the scene plays it in
        // place of a stored level.
        SingletonComponent<LevelManager>.Instance.editorLevelData = level;
        Scenes.RegisterAll();
        SceneManager.LoadScene("Match3Scene");
        // One second lets the scene start and the board appear before a test touches it.
        Engine.RunSeconds(1f);
    }

    private static SquareModel Square(int col, int row)
    {
        return BoardManager.Instance.GetSquare(SquarePosition.New(col, row));
    }

    /// <summary>Row as digits, "-" for a square without a colour.</summary>
    private static string Row(int row)
    {
        var level = SingletonComponent<LevelManager>.Instance.currentLevel;
        return string.Concat(Enumerable.Range(0, level.width).Select(col =>
        {
            SquareModel square = Square(col, row);
            // A square reads '-' both when it has no drop and when its drop is not matchable, so
            // such drops never show as a colour digit.
            return square.HasDrop() && square.container.drop.isMatchable ? (char)('1' + (square.container.drop.type - DropType.Color1)) : '-';
        }));
    }

    /// <summary>Drags the piece on a square one square over, as a finger would.</summary>
    private static void Swipe(int col, int row, int dCol, int dRow)
    {
        // Both squares are mapped to screen points through the main camera and the drag covers
        // their difference, so a one-square offset becomes the on-screen distance between
        // neighbours; the dragged object is named "Container " plus the start position.
        Vector3 from = Camera.main.WorldToScreenPoint(BoardManager.Instance.SquarePositionToRealGlobalPosition(SquarePosition.New(col, row)));
        Vector3 to = Camera.main.WorldToScreenPoint(BoardManager.Instance.SquarePositionToRealGlobalPosition(SquarePosition.New(col + dCol, row + dRow)));
        Player.Drag("Container " + SquarePosition.New(col, row), to - from);
    }

    /// <summary>
    /// Row 1 reads "11213": swapping its columns 2 and 3 makes "11123", the one matching swipe most
    /// tests rely on.
    /// </summary>
    private const string Board = "12345/23451/34512/11213/52341";

    [Fact]
    public void MatchingSwipeClearsSpendsAMoveAndRefills()
    {
        StartBoard(Board, 10, TargetType.Color5, 20);

        // Swaps the 1 at (3,1) with the 2 at (2,1), clearing the three 1s in columns 0 to 2 of row
        // 1.
        Swipe(3, 1, -1, 0);
        Engine.RunSeconds(3f);

        Assert.Equal(9, LimitManager.Instance.GetRemainingMoves());
        // Each cleared column drops by one: column 0 takes the 3 from row 2, column 1 the 4,
        // column 2 the 5, giving "34523"; row 2 in turn takes "234" from row 3 beside its own
        // "12".
        Assert.Equal("34523", Row(1));
        Assert.Equal("23412", Row(2));
        Assert.All(BoardManager.Instance, square => Assert.True(square.HasDrop()));
    }

    [Fact]
    public void SwipeWithoutMatchSwapsBackForFree()
    {
        StartBoard(Board, 10, TargetType.Color5, 20);

        // Swapping the 2 at (2,1) with the 5 above it gives "11513" and "34212", neither with
        // three alike, so the pieces go back and no move is spent.
        Swipe(2, 1, 0, 1);
        Engine.RunSeconds(2f);

        Assert.Equal(10, LimitManager.Instance.GetRemainingMoves());
        Assert.Equal("11213", Row(1));
        Assert.Equal("34512", Row(2));
    }

    [Fact]
    public void LockedBoardIgnoresSwipes()
    {
        StartBoard(Board, 10, TargetType.Color5, 20);
        // With user actions locked, the matching swipe from the first test must leave row 1 and
        // the move count unchanged.
        StateManager.Instance.LockUserActions();

        Swipe(3, 1, -1, 0);
        Engine.RunSeconds(1f);

        Assert.Equal("11213", Row(1));
        Assert.Equal(10, LimitManager.Instance.GetRemainingMoves());
    }

    [Fact]
    public void FourInARowMakeAFireworkThatClearsItsRowWhenTapped()
    {
        StartBoard("23452/34523/45134/11213/23232", 10, TargetType.Color5, 20);

        // Swapping the 1 at (2,2) down with the 2 at (2,1) makes row 1 "11113", four 1s that leave
        // a horizontal firework at (2,1).
        Swipe(2, 2, 0, -1);
        Engine.RunSeconds(3f);
        Assert.Equal(DropType.FireworkHorizontal, Square(2, 1).container.drop.type);

        // The row's containers are saved before firing because the fired row is refilled; the
        // check below is that none of these old containers is still in row 1.
        List<ContainerModel> row = Enumerable.Range(0, 5).Select(col => Square(col, 1).container).ToList();
        Player.Tap("Container (2,1)");
        Player.Tap("Container (2,1)");
        Engine.RunSeconds(3f);

        // Two of the ten moves are spent, one by the swipe and one by firing the firework.
        Assert.Equal(8, LimitManager.Instance.GetRemainingMoves());
        Assert.All(Enumerable.Range(0, 5), col => Assert.DoesNotContain(Square(col, 1).container, row));
        Assert.All(BoardManager.Instance, square => Assert.True(square.HasDrop()));
    }

    [Fact]
    public void TwoFireworksSwappedTogetherFireTheirCombo()
    {
        Match3ObstacleTests.Play(Match3ObstacleTests.Board("3412/HH34/1212", TargetType.Firework, 5));
        // The combo fires a line down the first column and a cross at the second square.
        List<ContainerModel> hit = BoardManager.Instance.Where(square => square.pos.row == 1 || square.pos.col < 2).Select(square => square.container).ToList();

        // Swaps the pieces at (0,1) and (1,1); the hit containers were collected beforehand
        // because refilled squares hold new ones.
        Swipe(0, 1, 1, 0);
        Engine.RunSeconds(3f);

        // The first target counts 2 after the combo, and the single swap costs one move.
        Assert.Equal(2, TargetManager.Instance.currentTargets[0].current);
        Assert.Equal(9, LimitManager.Instance.GetRemainingMoves());
        List<ContainerModel> left = BoardManager.Instance.Select(square => square.container).ToList();
        Assert.All(hit, container => Assert.DoesNotContain(container, left));
    }

    [Fact]
    public void ARainbowSwappedWithABombFiresEveryBombItMakes()
    {
        LevelData level = Match3ObstacleTests.Board("13524135/35241352/52413524/24135241/41352413/13524135/35241352/52413524", TargetType.Bomb, 50);
        // The first two entries of the level's squares become a rainbow and a bomb, and the swipe
        // below swaps (0,0) with (1,0).
        level.squares[0].drop = new DropData(DropType.Rainbow);
        level.squares[1].drop = new DropData(DropType.Bomb);
        Match3ObstacleTests.Play(level);

        Swipe(0, 0, 1, 0);
        Engine.RunSeconds(8f);

        Assert.DoesNotContain(BoardManager.Instance, square => square.HasDrop() && square.container.drop.type == DropType.Bomb);
        // No registered animation may remain once the eight seconds are over.
        Assert.Equal(0, AnimationTracker.Instance.GetRegisteredAnimaitonCount());
    }

    [Fact]
    public void APowerUpFiredWhileAFireworkShakesItEndsTheShake()
    {
        LevelData level = Match3ObstacleTests.Board("3412/H234/1212", TargetType.Color1, 50);
        // Index 2 * 4 + 2 is 10 on this four-wide board; the shake asserted below is named for
        // (2,2).
        level.squares[2 * 4 + 2].drop = new DropData(DropType.FireworkVertical);
        Match3ObstacleTests.Play(level);
        Player.Tap("Container (0,1)");
        Player.Tap("Container (0,1)");
        // Twelve frames after the two taps on (0,1), the vertical firework at (2,2) must be
        // shaking.
        Engine.RunFrames(12);
        Assert.Contains(AnimationTracker.Instance.registeredAnimations.Keys, key => key.StartsWith("AnimateFireworkShake (2,2)"));

        // The bonus phase fires power-ups the same way, and waits for every animation to end.
        Player.Tap("Container (2,2)");
        // One frame after (2,2) is tapped, its shake animation must already be unregistered.
        Engine.RunFrames(1);

        Assert.DoesNotContain(AnimationTracker.Instance.registeredAnimations.Keys, key => key.StartsWith("AnimateFireworkShake (2,2)"));
    }

    [Fact]
    public void RemovingOrMergingNoDropsStillReportsTheEnd()
    {
        StartBoard(Board, 10, TargetType.Color5, 20);
        var ended = new List<string>();

        // No frames run between these calls and the assert, so with empty lists the callbacks run
        // at once and in this order.
        DropManager.Instance.RemoveDrops(new List<SquarePosition>(), () => ended.Add("near end"), () => ended.Add("removed"));
        DropManager.Instance.MergeDrops(new List<SquarePosition>(), SquarePosition.New(0, 0), () => ended.Add("merged"));

        Assert.Equal(new[] { "near end", "removed", "merged" }, ended);
    }

    [Fact]
    public void ANewLevelLoadedWhileGoalPiecesAreTakenRunsNoStaleFinishStep()
    {
        StartBoard(Board, 10, TargetType.Color1, 20);
        var errors = new List<string>();
        // Only exception-type log messages are kept, and the handler is removed before the assert
        // so it does not outlive the test.
        Application.LogCallback onLog = (condition, stackTrace, type) => { if (type == LogType.Exception) errors.Add(condition); };
        Application.logMessageReceived += onLog;

        // The matched pieces count for the goal, so they are taken at once and finished half a second later.
        Swipe(3, 1, -1, 0);
        // 0.4 seconds falls inside the half second before the taken pieces are finished, so the
        // next level loads while that step is still pending.
        Engine.RunSeconds(0.4f);
        Player.Click("Debug/DebugButton");
        Player.Click("DebugUI/NextLevel");
        Engine.RunSeconds(1f);
        Application.logMessageReceived -= onLog;

        Assert.Empty(errors);
    }

    [Fact]
    public void APauseWithoutInputPlaysAHint()
    {
        StartBoard(Board, 10, TargetType.Color5, 20);
        Assert.Null(Player.Find("Board/Animations/SquareHighlightAnimation"));

        // Five seconds without input is long enough for the highlight animation to appear under
        // the board.
        Engine.RunSeconds(5f);

        Assert.NotNull(Player.Find("Board/Animations/SquareHighlightAnimation"));
    }

    [Fact]
    public void BoardWithoutMovesIsShuffled()
    {
        // Every digit appears once in each row and column of this board, and the assert confirms
        // that no swap makes a match.
        StartBoard("123/231/312", 10, TargetType.Color5, 20);
        Assert.Null(HintManager.Instance.FindSwapHint());

        Engine.RunSeconds(5f);

        // Row(2) + Row(1) + Row(0) rebuilds the string with the top row first, so the board must
        // differ from the one it started as.
        Assert.NotEqual("123231312", Row(2) + Row(1) + Row(0));
        Assert.NotNull(HintManager.Instance.FindSwapHint());
    }

    [Fact]
    public void ReachingTheGoalsCompletesTheLevel()
    {
        int level = SingletonComponent<MockScoreManager>.Instance.GetLevel();
        // With a Color1 goal of 3, the three 1s cleared by the single matching swipe meet the
        // goal.
        StartBoard(Board, 10, TargetType.Color1, 3);

        Swipe(3, 1, -1, 0);
        Engine.RunSeconds(8f);

        Assert.Equal(BoardState.Complete, StateManager.Instance.state);
        Assert.True(ProjectContext.Instance.Container.Resolve<PopupManager>().IsOpen<LevelSuccessPopup>());
        // The level read before the board started must have gone up by exactly one.
        Assert.Equal(level + 1, SingletonComponent<MockScoreManager>.Instance.GetLevel());
    }

    [Fact]
    public void ALevelThatCompletesAfterFailingShowsItsSuccessPopupOnceTheBonusIsPlayed()
    {
        StartBoard(Board, 10, TargetType.Color5, 20);
        // Fail and end are triggered while an animation named Draining is registered, and it is
        // unregistered only after both calls.
        string draining = AnimationTracker.Instance.RegisterAnimation("Draining");
        StateManager.Instance.DebugFail();
        StateManager.Instance.DebugEnd();
        AnimationTracker.Instance.UnregisterAnimation(draining);

        // The success popup is not open after one second, but it is open after twenty more.
        Engine.RunSeconds(1f);
        Assert.False(ProjectContext.Instance.Container.Resolve<PopupManager>().IsOpen<LevelSuccessPopup>());
        Engine.RunSeconds(20f);
        Assert.True(ProjectContext.Instance.Container.Resolve<PopupManager>().IsOpen<LevelSuccessPopup>());
    }

    [Fact]
    public void LastMoveWithoutTheGoalsFailsTheLevel()
    {
        // One move, spent by the matching swipe, leaves the goal of twenty Color5 pieces unmet.
        StartBoard(Board, 1, TargetType.Color5, 20);

        Swipe(3, 1, -1, 0);
        Engine.RunSeconds(5f);

        Assert.Equal(BoardState.Fail, StateManager.Instance.state);
        Assert.True(ProjectContext.Instance.Container.Resolve<PopupManager>().IsOpen<LevelOutOfMovesPopup>());
    }
}
