/*
 * Match-3 obstacle tests that build a level as data, hand it to LevelManager, load Match3Scene and
 * play it with swipes and taps. Board turns a compact row string into LevelData, and Square,
 * Obstacles and Goal read the board and target state back after the engine has run long enough for
 * matches, refills and animations to settle. Swipe converts two board positions into a
 * screen-space drag on the first square's container object, so moves go through the same input
 * path as a player's. Coordinates are (col, row) with row 0 at the bottom.
 */
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The obstacles of the match-3 board and what acts on them: matches and power-ups wear them down,
/// walls block swaps, jam spreads, gnomes leave, generators and portals feed the board.
/// </summary>
public class Match3ObstacleTests : EngineTest
{
    /// <summary>Plays the level in the match-3 scene, as the level editor hands one over.</summary>
    internal static void Play(LevelData level)
    {
        // The level is set on LevelManager before the scene loads, so the scene starts with this
        // level, and one second lets the board come up.
        SingletonComponent<LevelManager>.Instance.editorLevelData = level;
        Scenes.RegisterAll();
        SceneManager.LoadScene("Match3Scene");
        Engine.RunSeconds(1f);
    }

    /// <summary>
    /// A board given row by row from the top: a digit a colour, H a horizontal firework, "." no
    /// drop; obstacles are put on the squares given.
    /// </summary>
    internal static LevelData Board(string rows, TargetType goalType, int goal, params (int col, int row, ObstacleType type)[] obstacles)
    {
        string[] lines = rows.Split('/');
        // Width comes from the first row, so every row must have the same length. Each board gets
        // 10 moves and a random drop set for its refills.
        var level = new LevelData { width = lines[0].Length, height = lines.Length, moveLimit = 10, dropSet = DropSet.RandomSet() };
        level.targets.Add(new TargetData { type = goalType, goal = goal });
        for (int row = 0; row < level.height; row++)
        {
            for (int col = 0; col < level.width; col++)
            {
                // Rows are given top first but row 0 is the bottom, so lines are read in reverse.
                // For "3412/H.34/1212", row 0 is "1212", row 1 is "H.34" and row 2 is "3412".
                char c = lines[level.height - 1 - row][col];
                var square = new SquareData();
                if (c == 'H') square.drop = new DropData(DropType.FireworkHorizontal);
                else if (c != '.') square.drop = new DropData(DropType.Color1 + c - '1');
                // An obstacle goes on the square whose (col, row) matches, and several on one
                // square stack in the order given.
                square.obstacles.AddRange(obstacles.Where(o => o.col == col && o.row == row).Select(o => new ObstacleData(o.type)));
                // Squares are added bottom row first, so a square's index is row × width + col.
                // For example, squares[2 * 3 + 1] on a 3-wide board is column 1 of row 2.
                level.squares.Add(square);
            }
        }
        return level;
    }

    internal static SquareModel Square(int col, int row)
    {
        return BoardManager.Instance.GetSquare(SquarePosition.New(col, row));
    }

    private static List<ObstacleType> Obstacles()
    {
        // Lists the obstacle types on all squares in the board's enumeration order, so comparing
        // it with an array also checks the count.
        return BoardManager.Instance.Where(s => s.HasObstacle()).SelectMany(s => s.container.obstacles).Select(o => o.type).ToList();
    }

    private static int Goal(TargetType type)
    {
        // First throws if the level has no target of that type, so Goal is only used for targets
        // that were set up.
        return TargetManager.Instance.currentTargets.First(t => t.type == type).current;
    }

    internal static void Swipe(int col, int row, int dCol, int dRow)
    {
        // The drag vector is the on-screen distance between the two squares' world positions, so
        // it matches the board's actual scale and camera.
        Vector3 from = Camera.main.WorldToScreenPoint(BoardManager.Instance.SquarePositionToRealGlobalPosition(SquarePosition.New(col, row)));
        Vector3 to = Camera.main.WorldToScreenPoint(BoardManager.Instance.SquarePositionToRealGlobalPosition(SquarePosition.New(col + dCol, row + dRow)));
        Player.Drag("Container " + SquarePosition.New(col, row), to - from);
    }

    [Fact]
    public void AMatchNextToBoxesWearsThemDownAndCountsTheBrokenOnes()
    {
        Play(SingletonComponent<LevelManager>.Instance.GetLevelData(5, LevelType.Master));

        Swipe(4, 2, 0, -1);
        Engine.RunSeconds(3f);

        // The boxes beside the match break, the one below it wears down; refills may break more.
        List<ObstacleType> left = Obstacles();
        // The level starts with four boxes, so each remaining one lowers the count: with 1 left,
        // Goal must be 3. The views must match the model, leaving no stray ObstacleController.
        Assert.True(left.Count <= 2);
        Assert.Equal(4 - left.Count, Goal(TargetType.Box));
        Assert.False(Square(3, 0).HasObstacle() && Square(3, 0).container.obstacles[0].type == ObstacleType.Box2);
        Assert.Equal(left.Count, Object.FindObjectsOfType<ObstacleController>().Length);
    }

    [Fact]
    public void AFireworkBreaksTheStoneItHitsAndStopsThere()
    {
        // The firework sits at (0,1) with the stone right beside it at (1,1). Two taps set it off,
        // and the Color4 at (3,1) survives because the blast stops at the stone.
        Play(Board("3412/H.34/1212", TargetType.Stone, 1, (1, 1, ObstacleType.Stone1)));

        Player.Tap("Container (0,1)");
        Player.Tap("Container (0,1)");
        Engine.RunSeconds(3f);

        Assert.Empty(Obstacles());
        Assert.Equal(1, Goal(TargetType.Stone));
        Assert.Equal(DropType.Color4, Square(3, 1).container.drop.type);
    }

    [Fact]
    public void AWallBlocksASwapAcrossIt()
    {
        Play(Board("2342/3123/1411", TargetType.Color1, 10, (1, 0, ObstacleType.WallUp)));

        // The wall on (1,0) lies between it and (1,1). The swap is refused, the Color4 stays in
        // place and no move is spent from the 10.
        Swipe(1, 0, 0, 1);
        Engine.RunSeconds(2f);

        Assert.Equal(DropType.Color4, Square(1, 0).container.drop.type);
        Assert.Equal(10, LimitManager.Instance.GetRemainingMoves());
        Assert.True(WallManager.Instance.IsWallBlockingBetween(SquarePosition.New(1, 1), SquarePosition.New(1, 0)));
    }

    [Fact]
    public void JamSpreadsAfterAMoveThatBrokeNone()
    {
        // The jam is at (0,3), on the top row's empty square. A move that breaks no jam adds one,
        // and the jam goal grows with it from 1 to 2.
        Play(Board(".3412/23123/34231/12424", TargetType.Jam, 1, (0, 3, ObstacleType.Jam1)));

        Swipe(2, 0, 0, 1);
        Engine.RunSeconds(3f);

        Assert.Equal(2, Obstacles().Count(t => t == ObstacleType.Jam1));
        Assert.Equal(2, TargetManager.Instance.currentTargets[0].goal);
    }

    [Fact]
    public void JamDoesNotSpreadAfterAMoveThatBrokeOne()
    {
        Play(Board(".123./22341/34213/13124", TargetType.Jam, 2, (0, 3, ObstacleType.Jam1), (4, 3, ObstacleType.Jam1)));

        // This match breaks one of the two jams, so it does not spread: one jam is left and the
        // goal stays at 2.
        Swipe(2, 1, 0, 1);
        Engine.RunSeconds(3f);

        Assert.Equal(new[] { ObstacleType.Jam1 }, Obstacles());
        Assert.Equal(2, TargetManager.Instance.currentTargets[0].goal);
    }

    [Fact]
    public void ASecondMoveBeforeTheJamHasSpreadGetsASpreadOfItsOwn()
    {
        Play(Board("123.5123/34512345/23451234/45123451/11213433/52341523", TargetType.Jam, 1, (3, 5, ObstacleType.Jam1)));

        // The second swipe comes 0.4 seconds after the first, before the first spread. Each move
        // still gets its own spread: 10 - 2 = 8 moves, and 1 + 2 = 3 jams.
        Swipe(3, 1, -1, 0);
        Engine.RunSeconds(0.4f);
        Swipe(4, 1, 1, 0);
        Engine.RunSeconds(4f);

        Assert.Equal(8, LimitManager.Instance.GetRemainingMoves());
        Assert.Equal(3, Obstacles().Count(t => t == ObstacleType.Jam1));
    }

    [Fact]
    public void AnIceCubeFallingIntoAClearedSquareLeavesNoStrayContainer()
    {
        // The ice cube starts at (1,2) and drops into (1,1). The number of container views must
        // equal the number of non-empty squares.
        Play(Board("3423/2342/3524/1121/2312", TargetType.Color1, 20, (1, 2, ObstacleType.IceCube2)));

        Swipe(3, 1, -1, 0);
        Engine.RunSeconds(3f);

        Assert.True(Square(1, 1).HasObstacle());
        Assert.Equal(BoardManager.Instance.Count(square => !square.IsEmpty()), Object.FindObjectsOfType<ContainerController>().Length);
    }

    [Fact]
    public void AGnomeLeavesWhenNoIceCoversIt()
    {
        LevelData level = Board("323/231/112", TargetType.Gnome, 1, (0, 0, ObstacleType.Biscuit1), (1, 0, ObstacleType.Biscuit1));
        // The gnome sits at (0,0) under biscuits at (0,0) and (1,0). Clearing both uncovers it, so
        // it leaves and both goals count.
        level.gnomes.Add(new GnomeData(0, 0, GnomeType.Horizontal));
        level.targets.Add(new TargetData { type = TargetType.Biscuit, goal = 2 });
        Play(level);
        Assert.NotNull(Player.Find("Gnome"));

        Swipe(2, 0, 0, 1);
        Engine.RunSeconds(3f);

        Assert.Null(Player.Find("Gnome"));
        Assert.Equal(1, Goal(TargetType.Gnome));
        Assert.Equal(2, Goal(TargetType.Biscuit));
    }

    [Fact]
    public void TheCookieAnimalsOfLevel12LeaveAtItsExitPointsAndCount()
    {
        Scenes.RegisterAll();
        // This test starts the scene directly, without Play, then starts level 12 with no
        // boosters. The board then holds three cookie pieces.
        Scenes.Start("Match3Scene");
        Engine.RunSeconds(2f);
        StateManager.Instance.StartLevel(12, new HashSet<BoosterType>());
        Engine.RunSeconds(3f);
        Assert.Equal(3, BoardManager.Instance.Count(square => square.HasDrop() && DropManager.Instance.IsCookie(square.container.drop.type)));

        // The debug panel's hammer takes the pieces under the animals one by one, until they reach the bottom row.
        Player.Click("Debug/DebugButton");
        Player.Click("DebugUI/ActionMode");
        Player.Click("ActionSelectionPopup/Panel/HammerButton");
        // Twenty-four hammer taps cycle through columns 1, 4 and 6 of row 0 (i % 3 picks the
        // column), eight taps each, so the pieces under each animal are removed until it reaches
        // the bottom row.
        for (int i = 0; i < 24; i++)
        {
            Player.Tap("Square " + SquarePosition.New(new[] { 1, 4, 6 }[i % 3], 0));
            Engine.RunSeconds(1.5f);
        }

        Assert.Equal(3, Goal(TargetType.CookieAnimal));
        Assert.DoesNotContain(BoardManager.Instance, square => square.HasDrop() && DropManager.Instance.IsCookie(square.container.drop.type));
    }

    [Fact]
    public void AGeneratorGivesThePiecesOfItsPattern()
    {
        LevelData level = Board("235/121/314", TargetType.Coconut, 5);
        // Index 2 × 3 + 1 is column 1 of the top row. Its pattern gives a coconut first, then a
        // random colour.
        level.squares[2 * 3 + 1].spawnPattern = new SpawnPatternModel { patternItems = { new SpawnPatternItem { obstacleType = ObstacleType.Coconut1 }, new SpawnPatternItem { dropType = DropType.RandomColor } } };
        Play(level);

        Swipe(1, 0, 0, 1);
        Engine.RunSeconds(3f);

        // The coconut is the generator's first piece. After the swipe it is the only obstacle, on
        // the generator square (1,2), and the generator's view exists under the board's hierarchy.
        Assert.Equal(new[] { ObstacleType.Coconut1 }, Obstacles());
        Assert.Equal(ObstacleType.Coconut1, Square(1, 2).container.obstacles[0].type);
        Assert.NotNull(Player.Find("One/A/GeneratorCoconut1(Clone)"));
    }

    [Fact]
    public void APortalPassesPiecesOnBelowAGap()
    {
        LevelData level = Board("131/.../323/212", TargetType.Color1, 10);
        for (int col = 0; col < 3; col++)
        {
            // Row 2 is made a gap of None squares, and each column gets a portal from row 3 down
            // to row 1.
            level.squares[2 * 3 + col].squareType = SquareType.None;
            level.portals.Add(new PortalData { inCol = col, inRow = 3, outCol = col, outRow = 1 });
        }
        Play(level);
        // The containers in row 3 are captured before the move and compared by reference
        // afterwards. The same objects, not copies, must arrive in row 1 through the portals.
        List<ContainerModel> entering = Enumerable.Range(0, 3).Select(col => Square(col, 3).container).ToList();

        Swipe(1, 0, 0, 1);
        Engine.RunSeconds(3f);

        Assert.Equal(entering, Enumerable.Range(0, 3).Select(col => Square(col, 1).container));
        // Every square that is part of the board has a drop after the refill; the None squares of
        // the gap are skipped.
        Assert.All(BoardManager.Instance.Where(square => square.type != SquareType.None), square => Assert.True(square.HasDrop()));
    }
}
