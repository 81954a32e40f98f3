using System;
using FluxCore.Adaptors;
using UnityEngine.Headless;
using Xunit;

/// <summary>The daily wheel's cooldown, as the HUD offers the wheel.</summary>
public class SpinTests : MainSceneTest, IDisposable
{
    public new void Dispose()
    {
        Timestamp.Offset = TimeSpan.Zero;
        base.Dispose();
    }

    [Fact]
    public void AUsedWheelIsOfferedAgainOnlyAfterItsCooldownEvenAcrossARestart()
    {
        string data = Engine.DataPath;
        StartMainScene();
        Assert.Equal(8, Resolve<SpinManager>().SpinPackageCollection.Packages.Count);
        Assert.NotNull(Player.Find("Hud/Menu/SpinButton"));

        // What the spin popup's button does first.
        Resolve<SpinManager>().OnSpin();
        Assert.Null(Player.Find("Hud/Menu/SpinButton"));

        Engine.Reset(data);
        StartMainScene();
        Assert.Null(Player.Find("Hud/Menu/SpinButton"));
        Timestamp.Offset = TimeSpan.FromHours(17.9);
        Engine.RunFrames(2);
        Assert.Null(Player.Find("Hud/Menu/SpinButton"));
        Timestamp.Offset = TimeSpan.FromHours(18);
        Engine.RunFrames(2);
        Assert.NotNull(Player.Find("Hud/Menu/SpinButton"));
        Assert.True(Resolve<SpinManager>().IsSpinReady());
    }

    [Fact]
    public void ACooldownShortenedByTheCheatIsNotOfferedBeforeItEnds()
    {
        StartMainScene();
        var spinManager = Resolve<SpinManager>();
        spinManager.OnSpin();

        // CheatSpin's RemainingTime.
        spinManager.SetRemainingTime(60);
        Engine.RunFrames(1);
        Assert.InRange(spinManager.GetRemainingTime(), 59, 60);
        Assert.Null(Player.Find("Hud/Menu/SpinButton"));
        Timestamp.Offset = TimeSpan.FromSeconds(61);
        Engine.RunFrames(1);
        Assert.NotNull(Player.Find("Hud/Menu/SpinButton"));
    }
}
