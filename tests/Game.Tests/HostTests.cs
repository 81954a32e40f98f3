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
}
