using System.Linq;
using com.calnero.managers.inventoryManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>The cheat popup, as a tester uses it.</summary>
public class CheatTests : MainSceneTest
{
    /// <summary>Opens the popup and picks the cheat from its list.</summary>
    private static void OpenCheat(string name)
    {
        Popups.Show<CheatPopup>();
        Engine.RunFrames(1);
        Click(Player.Find("CheatPopup/Panel/CheatList").GetComponentsInChildren<CheatButtonItem>()
            .Single(item => item.GetComponentInChildren<Text>().text == name).gameObject);
    }

    /// <summary>The argument widget labelled with the key.</summary>
    private static GameObject Argument(string key)
    {
        return Player.Find("CheatPopup/Panel/CheatView/Arguments").GetComponentsInChildren<Text>()
            .First(label => label.text == key).transform.parent.gameObject;
    }

    private static void Click(GameObject target)
    {
        EventSystem.current.Click(target);
        Engine.RunFrames(1);
    }

    [Fact]
    public void ScoresAreIncreasedThenSet()
    {
        StartMainScene();
        var inventory = Resolve<InventoryManager>();

        OpenCheat("CheatScores");
        Player.Click("CheatView/ApplyButton");
        Assert.Equal(5000, inventory.GetValue(ExchangeType.Score, ScoreType.Coins));
        Assert.Equal(5, inventory.GetValue(ExchangeType.Score, ScoreType.Star));
        Assert.Equal(5, inventory.GetValue(ExchangeType.Score, ScoreType.Key));

        Argument("Action").GetComponentInChildren<Dropdown>().value = 1;
        Argument(ScoreType.Coins.ToString()).GetComponentInChildren<InputField>().Type("120");
        Argument(ScoreType.Key.ToString()).GetComponentInChildren<InputField>().Type("0");
        Player.Click("CheatView/ApplyButton");
        Assert.Equal(120, inventory.GetValue(ExchangeType.Score, ScoreType.Coins));
        Assert.Equal(0, inventory.GetValue(ExchangeType.Score, ScoreType.Key));
        Assert.Equal("120", Player.Find("Hud/Top/CoinButton/Count").GetComponent<Text>().text);
    }
}
