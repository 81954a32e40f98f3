/*
 * Cheat that edits the coin, star and key scores through the injected InventoryManager. Prepare
 * registers one int field per score type, named after the enum value, and an Action dropdown.
 * Apply reads the dropdown text and either adds each field's amount or moves each score to that
 * amount. Prepare runs on every selection, so the fields reset to 5000, 50 and 5 each time.
 */
using System.Collections.Generic;
using com.calnero.managers.cheatManager;
using com.calnero.managers.inventoryManager;
using Zenject;

public class CheatScores : BaseCheat
{
    [Inject] private InventoryManager _inventoryManager;

    public override void Prepare()
    {
        this.SetIntArgument(ScoreType.Coins.ToString(), 5000);
        this.SetIntArgument(ScoreType.Star.ToString(), 50);
        this.SetIntArgument(ScoreType.Key.ToString(), 5);
        this.SetDropdownArgument("Action", new List<string> {"Increase", "Set"}, 0);
    }

    public override void ApplyCheat()
    {
        switch (this.GetDropdownArgument("Action"))
        {
            case "Increase":
                this.IncreaseAllScores();
                break;
            case "Set":
                this.SetAllScores();
                break;
        }
    }

    private void RefreshKey(ScoreType type)
    {
        // Overwrites a score's field with the value the inventory currently holds.
        this.SetIntArgument(type.ToString(), this._inventoryManager.GetValue(ExchangeType.Score, (int) type));
    }

    private void SetAllScores()
    {
        UpdateScore(ScoreType.Coins);
        UpdateScore(ScoreType.Star);
        UpdateScore(ScoreType.Key);
    }

    private void IncreaseAllScores()
    {
        IncreaseScore(ScoreType.Coins);
        IncreaseScore(ScoreType.Star);
        IncreaseScore(ScoreType.Key);
    }

    private void UpdateScore(ScoreType type)
    {
        var current = _inventoryManager.GetValue(ExchangeType.Score, (int) type);
        var target = this.GetIntArgument(type.ToString());
        if (target.HasValue)
        {
            // Set works by processing the difference. With 1200 coins and a target of 5000 it
            // processes +3800, with 300 held and a target of 0 it processes -300, and equal values
            // process nothing.
            var scoreDif = target.Value - current;
            if (scoreDif == 0)
            {
                return;
            }

            this._inventoryManager.Process(
                new com.calnero.managers.exchangeManager.ExchangeData(ExchangeType.Score, (int) type, scoreDif));
        }
    }

    private void IncreaseScore(ScoreType type)
    {
        var target = this.GetIntArgument(type.ToString());
        // Only positive amounts are added, so Increase never lowers a score. A null or -10 field
        // does nothing.
        if (target.HasValue && target.Value > 0)
        {
            this._inventoryManager.Process(
                new com.calnero.managers.exchangeManager.ExchangeData(ExchangeType.Score, (int) type, target.Value));
        }
    }
}
