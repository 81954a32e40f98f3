/*
 * Runs the host's Program.Main the way the command line would. The first argument names a scene,
 * "--data" names the data folder, and commands come one per line on standard input. Main returns 0
 * after a normal run and 2 for an unknown scene. Each test swaps the Console streams for in-memory
 * ones and restores them in finally, so a failing assertion cannot leave the test runner writing
 * into a StringWriter.
 */
using System;
using System.IO;
using FluxCore.Adaptors;
using UnityEngine.Headless;
using Xunit;

/// <summary>The start: the host's command line and its command loop.</summary>
public class HostTests : EngineTest
{
    [Fact]
    public void ASceneWithoutABuilderIsRefusedWithAMessage()
    {
        var error = new StringWriter();
        TextWriter old = Console.Error;
        Console.SetError(error);
        try {
            // Exit code 2 is the refusal; the message goes to standard error, which is why that
            // stream is captured here.
            Assert.Equal(2, Program.Main(new[] { "NoSuchScene" }));
        } finally {
            Console.SetError(old);
        }
        Assert.Contains("There is no scene 'NoSuchScene'", error.ToString());
    }

    /// <summary>Starts the scene on the data folder, runs the commands and returns what the host printed.</summary>
    private static string Run(string scene, string commands, string data)
    {
        var output = new StringWriter();
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        Console.SetIn(new StringReader(commands));
        Console.SetOut(output);
        try {
            Assert.Equal(0, Program.Main(new[] { scene, "--data", data }));
        } finally {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
        return output.ToString();
    }

    [Fact]
    public void TheCafeStartsRunsCommandsAndStopsOnQuit()
    {
        // The "screen" after "quit" is never run, so the scene line appears exactly once.
        string output = Run("MainScene", "seconds 1\nscreen\nquit\nscreen\n", Engine.DataPath);
        Assert.Contains("scene MainScene (active)", output);
        Assert.Equal(1, System.Text.RegularExpressions.Regex.Matches(output, "scene MainScene").Count);
    }

    [Fact]
    public void AClickFiresOnReleaseSoThePanelItOpensStaysOpen()
    {
        string output = Run("CutsceneTestScene", "seconds 3\ntype CutsceneId A1_Makeover\nclick PlayCutsceneButton\nseconds 1\nscreen\n", Engine.DataPath);
        // The click must not produce this analytics line, and the skin selection panel it opens
        // must still be on screen a second later.
        Assert.DoesNotContain("Analytics action 200304", output);
        Assert.Contains("SkinSelectionUIController(Clone)", output);
    }

    [Fact]
    public void TheGameClockGoesOnFromWhereTheLastRunOnTheDataFolderLeftIt()
    {
        string data = Engine.DataPath;
        // The first run plays 60 seconds and quits; the second starts on the same folder. Its
        // server clock must lead wall time by more than 55 seconds, which leaves room for real
        // time spent between the runs.
        Run("MainScene", "seconds 60\nquit\n", data);
        Run("MainScene", "frames 1\n", data);
        Assert.True((Timestamp.GetServerDateTime() - DateTime.UtcNow).TotalSeconds > 55);
    }
}
