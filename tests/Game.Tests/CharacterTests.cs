using System;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

/// <summary>
/// The characters and the customers in the café's room, in a café scene with its map but none of
/// them started yet.
/// </summary>
public class CharacterTests : MainSceneTest
{
    /// <summary>Runs frames until the condition holds, at most the given seconds; true if it held.</summary>
    private static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Player.FrameSeconds)
        {
            Engine.RunFrames(1);
        }
        return condition();
    }

    private static bool IsIn(CharacterControl character, string state)
    {
        return character.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    [Fact]
    public void MegWalksToATappedItemAndHoldsItsSpot()
    {
        StartMapScene();
        CharacterControl meg = SceneContainer.Resolve<CharacterManager>().CreateOrGetCharacter(CharacterManager.MainCharacterName).SetPosition(Vector3.zero, Vector3.zero);
        Engine.RunFrames(1);
        Transform preSit = Player.Find("Table/Visual/Base/SpritePart1/Locator/PreSit").transform;
        var seat = preSit.parent.GetComponent<MapLocatorGroupComponent>();
        var errors = new System.Collections.Generic.List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => { if (type == LogType.Error) errors.Add(condition); };
        Application.logMessageReceived += onLog;

        Player.Tap("Table");

        // She walks there on the clock, in the walk state, and keeps the table's spot while there.
        Assert.True(RunUntil(() => IsIn(meg, "Walk") && Vector3.Distance(meg.transform.position, preSit.position) > 1, 10));
        Assert.True(RunUntil(() => meg.transform.position == preSit.position, 10));
        Assert.True(seat.IsReserved());
        Engine.RunFrames(2);
        Assert.False(meg.IsMoving);
        Assert.True(IsIn(meg, "Idle"));
        Application.logMessageReceived -= onLog;
        Assert.Empty(errors);
    }

    [Fact]
    public void ACustomerGroupSitsGetsADishOfAnUnlockedFoodAndLeaves()
    {
        StartMapScene();
        FoodManager.Instance.AddTaskUnlockedFood("croissant");
        Transform sit = Player.Find("Table/Visual/Base/SpritePart1/Locator/Sit").transform;
        var seat = sit.parent.GetComponent<MapLocatorGroupComponent>();
        var dish = Player.Find("Table/Visual/Base/SpritePart1/Dish").GetComponent<SpriteRenderer>();

        SceneContainer.Resolve<CustomerManager>().StartWorking();
        Engine.RunFrames(2);
        CharacterControl customer = Player.Find("Customer1").GetComponent<CharacterControl>();
        Assert.True(Vector3.Distance(new Vector3(0, 0, -6), customer.transform.position) < 0.5f);

        Assert.True(RunUntil(() => IsIn(customer, "Sit"), 5));
        Assert.Equal(sit.position, customer.transform.position);
        Assert.True(seat.IsReserved());
        Assert.Equal("Croissant", dish.sprite.name);

        // The next group finds no free seat and does not come.
        SceneContainer.Resolve<CustomerManager>().ForceSpawnCustomerGroup(true);
        Engine.RunFrames(2);
        Assert.Null(Player.Find("Customer2"));

        // After their stay they walk out by the door and are gone; the seat and the dish are free.
        Assert.True(RunUntil(() => Player.Find("Customer1") == null, 40));
        Assert.False(seat.IsReserved());
        Assert.False(dish.enabled);
    }
}
