/*
 * Exercises the inventory and exchange managers on the headless engine. StartManagers binds both
 * as singletons in a fresh DiContainer, resolves them and runs five frames until the exchange
 * manager reports ready. Every test must call it before touching _inventory or _exchange. Balances
 * are changed through Process, CommitExchange/SubmitExchange or ProcessExchangesAtomic and read
 * back with GetValue. The last test keeps the data folder across Engine.Reset to check that
 * progress is saved and reloaded.
 */
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Match3;
using UnityEngine.Headless;
using Xunit;
using Zenject;

/// <summary>Coins, stars, lives and boosters through the game's own handlers, as the managers register them.</summary>
public class EconomyTests : EngineTest
{
    /// <summary>
    /// Both are set only by StartManagers and stay null until it runs.
    /// </summary>
    private InventoryManager _inventory;
    private ExchangeManager _exchange;

    /// <summary>The inventory and exchange managers, bound as TorrerenInstaller binds them, once ready.</summary>
    private void StartManagers()
    {
        var container = new DiContainer();
        // AsSingle makes the container create each manager once through SingletonComponent.Inject
        // and reuse it on later resolves.
        container.Bind<InventoryManager>().FromMethod(SingletonComponent<InventoryManager>.Inject).AsSingle();
        container.Bind<ExchangeManager>().FromMethod(SingletonComponent<ExchangeManager>.Inject).AsSingle();
        _exchange = container.Resolve<ExchangeManager>();
        _inventory = container.Resolve<InventoryManager>();
        // Five frames let the managers finish starting; the assertion stops the test early if that
        // is not enough.
        Engine.RunFrames(5);
        Assert.True(_exchange.IsReady());
    }

    /// <summary>
    /// The coin balance, read under the Score exchange type.
    /// </summary>
    private int Coins { get { return _inventory.GetValue(ExchangeType.Score, (int)ScoreType.Coin); } }

    [Fact]
    public void LevelRewardCommittedThenSubmittedIsGrantedOnce()
    {
        StartManagers();
        // Both rewards share the id 100001 and are submitted in reverse commit order. Each must
        // still be granted exactly once, giving 50 coins and 1 star.
        var coins = new ExchangeData(ExchangeType.EXTERNAL, 1, 50);
        var star = new ExchangeData(ExchangeType.EXTERNAL, 2, 1);

        Assert.True(_exchange.CommitExchange(coins, 100001, 0));
        Assert.True(_exchange.CommitExchange(star, 100001, 0));
        _exchange.SubmitExchange(star, 100001);
        _exchange.SubmitExchange(coins, 100001);

        Assert.Equal(50, _inventory.GetValue(ExchangeType.SCORE, ScoreType.COIN));
        Assert.Equal(1, _inventory.GetValue(ExchangeType.SCORE, ScoreType.STAR));
    }

    [Fact]
    public void PriceAboveTheBalanceIsRefusedAndChangesNothing()
    {
        StartManagers();
        // Seeds 100 coins before the event counter is attached, so this grant is not counted.
        _inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 100));
        int events = 0;
        _inventory.OnInventoryProcess += exchange => events++;

        // A price of 150 against a balance of 100 would go below zero and is refused, and the Star
        // purchase check is also invalid.
        Assert.False(_inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, -150), 100009));
        Assert.False(_exchange.CheckExchangeValidity(new ExchangeData(ExchangeType.BUY, (int)ScoreType.Star, -1)).isValid);
        Assert.Equal(100, Coins);
        // A refused change fires no inventory event.
        Assert.Equal(0, events);

        // Paying exactly the balance is allowed: it leaves 0 coins and fires one event.
        Assert.True(_inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, -100), 100009));
        Assert.Equal(0, Coins);
        Assert.Equal(1, events);
    }

    [Fact]
    public void StarsAreCappedAtFiveAndBoostersAtNinetyNine()
    {
        StartManagers();
        // Both grants report success even though they are clipped: 7 stars become 5, and 120
        // Rainbow boosters become 99.
        Assert.True(_inventory.Process(new ExchangeData(ExchangeType.EXTERNAL, (int)ScoreType.Star, 7)));
        Assert.True(_inventory.Process(new ExchangeData(ExchangeType.Booster, (int)BoosterType.Rainbow, 120)));

        Assert.Equal(5, _inventory.GetValue(ExchangeType.Score, ScoreType.Star));
        // The booster count is read here under the INTERNAL_INVENTORY type.
        Assert.Equal(99, _inventory.GetValue(ExchangeType.INTERNAL_INVENTORY, (int)BoosterType.Rainbow));
    }

    [Fact]
    public void AtomicListWithAnInvalidEntryAppliesNone()
    {
        StartManagers();
        // Seeds 100 coins and 4 stars as the baseline that both refused lists must leave
        // untouched.
        _inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 100));
        _inventory.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Star, 4));

        // Refused up front: one entry alone would take the coins below zero.
        Assert.False(_exchange.ProcessExchangesAtomic(new List<ExchangeData>
        {
            new ExchangeData(ExchangeType.Booster, (int)BoosterType.Hammer, 3),
            new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, -500)
        }, 1610, 0));
        // Refused half way: each price is payable alone, not both; the capped star gain is undone too.
        Assert.False(_exchange.ProcessExchangesAtomic(new List<ExchangeData>
        {
            new ExchangeData(ExchangeType.Score, (int)ScoreType.Star, 3),
            new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, -60),
            new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, -60)
        }, 1610, 0));

        // After both refusals nothing from either list remains: coins stay 100, stars 4 and
        // hammers 0.
        Assert.Equal(100, Coins);
        Assert.Equal(4, _inventory.GetValue(ExchangeType.Score, ScoreType.Star));
        Assert.Equal(0, _inventory.GetValue(ExchangeType.Booster, (int)BoosterType.Hammer));
    }

    [Fact]
    public void ProgressSurvivesARestartWithTheSameDataFolder()
    {
        // Captured before StartManagers so that Engine.Reset restarts on the same saved data.
        string dataPath = Engine.DataPath;
        StartManagers();
        // A fresh save starts with 5 lives.
        Assert.Equal(5, _inventory.GetValue(ExchangeType.Dynamic, (int)ScoreType.Life));
        // Grants 250 coins, takes 2 lives (5 - 2 = 3) and adds two DoublePlanes boosters. Level,
        // unlock and tutorial state change through their own managers.
        _exchange.ProcessExchangesAtomic(new List<ExchangeData>
        {
            new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 250),
            new ExchangeData(ExchangeType.Score, (int)ScoreType.Life, -2),
            new ExchangeData(ExchangeType.Booster, (int)BoosterType.DoublePlanes, 2)
        }, 1610, 0);
        MockScoreManager.Instance.IncreaseAndCommitLevel();
        UnlockManager.Instance.Unlock(UnlockType.Booster, (int)BoosterType.DoublePlanes);
        TutorialManager.Instance.CompleteTutorial(TutorialDataType.BoosterDoublePlaneClaim);

        Engine.Reset(dataPath);
        // The managers are bound and started again after the reset, then read back from the saved
        // data.
        StartManagers();

        Assert.Equal(250, Coins);
        Assert.Equal(3, _inventory.GetValue(ExchangeType.Dynamic, (int)ScoreType.Life));
        Assert.Equal(2, _inventory.GetValue(ExchangeType.Booster, (int)BoosterType.DoublePlanes));
        // One IncreaseAndCommitLevel from a fresh start gives level 2.
        Assert.Equal(2, MockScoreManager.Instance.GetLevel());
        Assert.True(UnlockManager.Instance.IsUnlocked(UnlockType.Booster, (int)BoosterType.DoublePlanes));
        Assert.True(TutorialManager.Instance.IsTutorialComplete(TutorialDataType.BoosterDoublePlaneClaim));
    }
}
