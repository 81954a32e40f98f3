/*
 * Exercises the cheat popup inside a started main scene. OpenCheat shows the popup if it is absent
 * and clicks a cheat row by its label, and Argument finds an argument widget by its label text.
 * Each test applies values and checks the managers and the HUD. The spin test moves the game clock
 * through Timestamp.Offset, so Dispose sets it back to zero before the base teardown, keeping a
 * shifted clock out of later tests.
 */
using System;
using System.Linq;
using com.calnero.managers.inventoryManager;
using FluxCore.Adaptors;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>The cheat popup: each cheat as a tester uses it, and a bad argument.</summary>
public class CheatTests : MainSceneTest, IDisposable
{
    /// <summary>
    /// Because the class lists IDisposable again, this is the Dispose the test framework calls, and
    /// it chains to the base so the main-scene teardown still runs.
    /// </summary>
    public new void Dispose()
    {
        Timestamp.Offset = TimeSpan.Zero;
        base.Dispose();
    }

    /// <summary>Opens the popup and picks the cheat from its list.</summary>
    private static void OpenCheat(string name)
    {
        if (Player.Find("CheatPopup") == null)
        {
            Popups.Show<CheatPopup>();
            // One frame lets the popup build its list before the rows are searched.
            Engine.RunFrames(1);
        }
        // The rows share one name: the host names the Nth of them.
        int row = Array.FindIndex(Player.Find("CheatPopup/Panel/CheatList").GetComponentsInChildren<CheatButtonItem>(),
            item => item.GetComponentInChildren<Text>().text == name);
        // FindIndex is zero-based and the #N suffix counts from one; for example the third row,
        // index 2, is clicked as CheatButtonItem(Clone)#3.
        Player.Click("CheatButtonItem(Clone)#" + (row + 1));
    }

    /// <summary>The argument widget labelled with the key.</summary>
    private static GameObject Argument(string key)
    {
        // The label's parent is the whole argument widget, so callers can reach its Dropdown or
        // InputField; First throws if no label has the key.
        return Player.Find("CheatPopup/Panel/CheatView/Arguments").GetComponentsInChildren<Text>()
            .First(label => label.text == key).transform.parent.gameObject;
    }

    [Fact]
    public void ScoresAreIncreasedThenSet()
    {
        StartMainScene();
        var inventory = Resolve<InventoryManager>();

        OpenCheat("CheatScores");
        // The first apply uses the view's default arguments, which the asserts expect to leave
        // 5000 coins, 5 stars and 5 keys.
        Player.Click("CheatView/ApplyButton");
        Assert.Equal(5000, inventory.GetValue(ExchangeType.Score, ScoreType.Coins));
        Assert.Equal(5, inventory.GetValue(ExchangeType.Score, ScoreType.Star));
        Assert.Equal(5, inventory.GetValue(ExchangeType.Score, ScoreType.Key));

        // Option 1 of Action changes the apply from increasing to setting, so 120 and 0 replace
        // the totals instead of adding to them.
        Argument("Action").GetComponentInChildren<Dropdown>().value = 1;
        Argument(ScoreType.Coins.ToString()).GetComponentInChildren<InputField>().Type("120");
        Argument(ScoreType.Key.ToString()).GetComponentInChildren<InputField>().Type("0");
        Player.Click("CheatView/ApplyButton");
        Assert.Equal(120, inventory.GetValue(ExchangeType.Score, ScoreType.Coins));
        Assert.Equal(0, inventory.GetValue(ExchangeType.Score, ScoreType.Key));
        // The HUD coin counter shows the new total without another frame.
        Assert.Equal("120", Player.Find("Hud/Top/CoinButton/Count").GetComponent<Text>().text);
    }

    [Fact]
    public void SpinTimersChangeTheCooldownAndTheWheelOpensOnlyWhenReady()
    {
        StartMainScene();
        var spinManager = Resolve<SpinManager>();
        // One spin starts the cooldown, so the wheel is not ready when the cheat opens.
        spinManager.OnSpin();
        Engine.RunFrames(1);

        OpenCheat("CheatSpin");
        // During the cooldown this button opens nothing.
        Player.Click("CheatArgumentViewButton(Clone)/Button");
        Assert.Null(Player.Find("SpinPopup"));

        // A shorter cooldown does not offer the wheel before it ends.
        Argument("RemainingTime").GetComponentInChildren<InputField>().Type("60");
        Player.Click("CheatView/ApplyButton");
        // The range 59 to 60 allows for time passing between the apply and the read.
        Assert.InRange(spinManager.GetRemainingTime(), 59, 60);
        Assert.Null(Player.Find("Hud/Menu/SpinButton"));
        // Moving the clock 61 seconds passes the 60-second cooldown, and one frame lets the HUD
        // show the spin button.
        Timestamp.Offset = TimeSpan.FromSeconds(61);
        Engine.RunFrames(1);
        Assert.NotNull(Player.Find("Hud/Menu/SpinButton"));

        Player.Click("CheatArgumentViewButton(Clone)/Button");
        Assert.NotNull(Player.Find("SpinPopup"));
        // Opening the wheel from the cheat also closes the cheat popup.
        Assert.Null(Player.Find("CheatPopup"));
    }

    [Fact]
    public void AnInvalidArgumentIsShownInTheConfirmationPopup()
    {
        StartMainScene();
        Resolve<SpinManager>().OnSpin();

        OpenCheat("CheatSpin");
        // Text that is not a number leaves the parsed value without a value, and the popup shows
        // the .NET message for reading an empty nullable.
        Argument("RemainingTime").GetComponentInChildren<InputField>().Type("soon");
        Player.Click("CheatView/ApplyButton");

        Assert.Equal("Cheat Error", Player.Find("ConfirmationPopup/Panel/Title").GetComponent<Text>().text);
        Assert.Equal("Nullable object must have a value.", Player.Find("ConfirmationPopup/Panel/Message").GetComponent<Text>().text);
        Player.Click("ConfirmationPopup/Panel/OneButton/OkButton");
        Assert.Null(Player.Find("ConfirmationPopup"));
    }
}
