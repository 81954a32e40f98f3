using System;
using System.Linq;
using com.calnero.managers.inventoryManager;
using FluxCore.Adaptors;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>The daily wheel, from the HUD's spin button to the next day.</summary>
public class SpinTests : MainSceneTest, IDisposable
{
    public new void Dispose()
    {
        Timestamp.Offset = TimeSpan.Zero;
        base.Dispose();
    }

    private static int Value(InventoryManager inventory, SpinPackage package)
    {
        return inventory.GetValue(package.Rewards[0].Type, package.Rewards[0].SubType);
    }

    [Fact]
    public void ASpinGivesAPackageAndTheWheelIsOfferedAgainOnlyAfterTheCooldown()
    {
        string data = Engine.DataPath;
        StartMainScene();
        var inventory = Resolve<InventoryManager>();
        var packages = Resolve<SpinManager>().SpinPackageCollection.Packages;
        int[] before = packages.Select(p => Value(inventory, p)).ToArray();

        Player.Click("Hud/Menu/SpinButton");
        Engine.RunFrames(1);
        Assert.Equal("1000", Player.Find("SpinPopup/Panel/Wheel/Disc/Slice7").GetComponentInChildren<Text>().text);

        Player.Click("SpinPopup/Panel/SpinButton");
        // The reward is kept at once; the HUD stops offering the wheel.
        SpinPackage won = packages.Single(p => Value(inventory, p) == before[packages.IndexOf(p)] + p.Rewards[0].Value);
        Assert.Null(Player.Find("Hud/Menu/SpinButton"));
        Assert.False(Resolve<SpinManager>().IsSpinReady());

        // The wheel stops with the won slice under the pointer, then shows the reward.
        Engine.RunSeconds(4.95f);
        float stop = Player.Find("SpinPopup/Panel/Wheel/Disc").transform.localEulerAngles.z;
        Assert.InRange(Mathf.DeltaAngle(-won.Order * 45f, stop), -10f, 10f);
        Engine.RunSeconds(0.1f);
        Assert.Null(Player.Find("SpinPopup"));
        Assert.Equal(won.Rewards[0].Value.ToString(), Player.Find("SpinRewardPopup/Panel/Rewards").GetComponentInChildren<Text>().text);
        Player.Click("SpinRewardPopup/Panel/OkButton");

        // Neither a restart nor less than 18 hours offers the wheel again.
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
}
