using System;
using System.IO;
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
            Assert.Equal(2, Program.Main(new[] { "NoSuchScene" }));
        } finally {
            Console.SetError(old);
        }
        Assert.Contains("There is no scene 'NoSuchScene'", error.ToString());
    }

    [Fact]
    public void TheCafeStartsRunsCommandsAndStopsOnQuit()
    {
        var output = new StringWriter();
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        Console.SetIn(new StringReader("seconds 1\nscreen\nquit\nscreen\n"));
        Console.SetOut(output);
        try {
            Assert.Equal(0, Program.Main(new[] { "MainScene", "--data", UnityEngine.Headless.Engine.DataPath }));
        } finally {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
        Assert.Contains("scene MainScene (active)", output.ToString());
        Assert.Equal(1, System.Text.RegularExpressions.Regex.Matches(output.ToString(), "scene MainScene").Count);
    }
}
